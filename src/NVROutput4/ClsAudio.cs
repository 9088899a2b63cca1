/*
 * Converts a PCM WAV file to Ogg Vorbis or MP3, reading the header with WaveFile.ReadHeader and
 * feeding the samples to the encoder in fixed-size chunks. Both conversions raise
 * Mp3ConvertProgress after each read, with the source stream's byte position and length. They end
 * by raising Mp3ConvertFinish with false on success and true when an exception was caught; no
 * exception reaches the caller. Tag text from Id3Info is first cleaned by FilterId3Info, then
 * written as Vorbis comments for Ogg or as ID3 tags added to the finished MP3. Only 16-bit samples
 * are treated as 16-bit; every other bit depth is read as unsigned 8-bit.
 */
using DataModule;
using HundredMilesSoftware.UltraID3Lib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;

namespace NVROutput4
{
    public class ClsAudio
    {
        /// <summary>
        /// HasError is true when the conversion stopped on an exception.
        /// </summary>
        public delegate void Mp3ConvertFinishEventHandler(bool HasError);
        /// <summary>
        /// current and total are byte counts in the source WAV file, not sample counts.
        /// </summary>
        public delegate void Mp3ConvertProgressEventHandler(int current, int total);

        /// <summary>
        /// A field left null is not written to the output.
        /// </summary>
        public struct Id3Info
        {
            public string InfoTitle;
            public string InfoYear;
            public string InfoArtist;
            public string InfoGenre;
            public string InfoAlbum;
            public string InfoComments;
        }

        private Mp3ConvertProgressEventHandler Mp3ConvertProgressEvent;
        private Mp3ConvertFinishEventHandler Mp3ConvertFinishEvent;

        /// <summary>
        /// Fields that are blank or only whitespace become null, so the null checks later skip
        /// them. For example, "  " as InfoYear produces no DATE or Year tag.
        /// </summary>
        private void FilterId3Info(ref Id3Info id3)
        {
            if (id3.InfoTitle != null)
            {
                if (Operators.CompareString(id3.InfoTitle.Trim(), "", false) == 0)
                {
                    id3.InfoTitle = null;
                }
            }
            if (id3.InfoYear != null)
            {
                if (Operators.CompareString(id3.InfoYear.Trim(), "", false) == 0)
                {
                    id3.InfoYear = null;
                }
            }
            if (id3.InfoArtist != null)
            {
                if (Operators.CompareString(id3.InfoArtist.Trim(), "", false) == 0)
                {
                    id3.InfoArtist = null;
                }
            }
            if (id3.InfoGenre != null)
            {
                if (Operators.CompareString(id3.InfoGenre.Trim(), "", false) == 0)
                {
                    id3.InfoGenre = null;
                }
            }
            if (id3.InfoAlbum != null)
            {
                if (Operators.CompareString(id3.InfoAlbum.Trim(), "", false) == 0)
                {
                    id3.InfoAlbum = null;
                }
            }
            if (id3.InfoComments != null)
            {
                if (Operators.CompareString(id3.InfoComments.Trim(), "", false) == 0)
                {
                    id3.InfoComments = null;
                }
            }
        }

        public void ConvertWavToOgg(string sourceFileName, string targetFileName, float OggKbps, Id3Info id3)
        {
            try
            {
                this.FilterId3Info(ref id3);
                FileStream fileStream = File.Open(sourceFileName, FileMode.Open, FileAccess.Read);
                Stream stream = fileStream;
                // ReadHeader takes its stream by ref, so the file is passed as a Stream and cast
                // back afterwards.
                Lame.WaveFormat waveFormat = WaveFile.ReadHeader(ref stream);
                fileStream = (FileStream)stream;
                // Starts reading exactly at the first sample of the data chunk.
                fileStream.Seek(waveFormat.dataPosition, SeekOrigin.Begin);
                Xiph.Easy.OggVorbis.OggVorbisEncoderSetup oggVorbisEncoderSetup = new Xiph.Easy.OggVorbis.OggVorbisEncoderSetup();
                oggVorbisEncoderSetup.Channels = waveFormat.nChannels;
                oggVorbisEncoderSetup.SampleRate = waveFormat.nSamplesPerSec;
                if (id3.InfoTitle != null)
                {
                    oggVorbisEncoderSetup.Comments.AddTag("TITLE", id3.InfoTitle);
                }
                if (id3.InfoYear != null)
                {
                    oggVorbisEncoderSetup.Comments.AddTag("DATE", id3.InfoYear);
                }
                if (id3.InfoArtist != null)
                {
                    oggVorbisEncoderSetup.Comments.AddTag("ARTIST", id3.InfoArtist);
                }
                if (id3.InfoGenre != null)
                {
                    oggVorbisEncoderSetup.Comments.AddTag("GENRE", id3.InfoGenre);
                }
                if (id3.InfoAlbum != null)
                {
                    oggVorbisEncoderSetup.Comments.AddTag("ALBUM", id3.InfoAlbum);
                }
                if (id3.InfoComments != null)
                {
                    oggVorbisEncoderSetup.Comments.AddTag("DESCRIPTION", id3.InfoComments);
                }
                oggVorbisEncoderSetup.BitRate = Xiph.Easy.OggVorbis.VorbisBitrates.VariableBitrate(OggKbps);
                FileStream targetStream = new FileStream(targetFileName, FileMode.Create);
                Xiph.Easy.AudioEncoderState encoder = oggVorbisEncoderSetup.StartEncode(targetStream);
                bool is8Bit = true;
                if (waveFormat.wBitsPerSample == 16)
                {
                    is8Bit = false;
                }
                byte[] bufferByte;
                // Each read takes up to 1024 frames: 1024 bytes per channel for 8-bit audio and
                // 2048 for 16-bit. For example, 16-bit stereo reads 4096 bytes at a time.
                if (is8Bit)
                {
                    bufferByte = new byte[1024 * waveFormat.nChannels];
                }
                else
                {
                    bufferByte = new byte[1024 * waveFormat.nChannels * 2];
                }
                short[] bufferShort = new short[1024 * waveFormat.nChannels];
                // One row per channel and one column per frame, the layout passed to
                // encoder.Write.
                float[,] dataBuff = new float[waveFormat.nChannels, 1024];
                int bytesRead;
                while (true)
                {
                    bytesRead = fileStream.Read(bufferByte, 0, bufferByte.Length);
                    if (bytesRead <= 0)
                    {
                        break;
                    }
                    // A short final read shrinks dataBuff to the number of whole frames read.
                    // bufferByte.Length / 1024 is the bytes per frame, so 1000 bytes of 16-bit
                    // stereo, at 4 bytes per frame, gives 250 frames.
                    if (bytesRead < bufferByte.Length)
                    {
                        dataBuff = new float[waveFormat.nChannels, bytesRead / (bufferByte.Length / 1024)];
                    }
                    if (this.Mp3ConvertProgressEvent != null)
                    {
                        // The checked casts throw for source files longer than int.MaxValue bytes,
                        // which ends in the catch below with a finish value of true.
                        this.Mp3ConvertProgressEvent.Invoke(checked((int)fileStream.Position), checked((int)fileStream.Length));
                    }
                    int frame;
                    int sample;
                    checked
                    {
                        if (waveFormat.nChannels == 1)
                        {
                            if (is8Bit)
                            {
                                int lastFrame = dataBuff.GetLength(1) - 1;
                                for (frame = 0; frame <= lastFrame; frame++)
                                {
                                    // 8-bit WAV samples are unsigned with silence at 128, so 0
                                    // maps to -1.0, 128 to 0 and 255 to about 0.99.
                                    dataBuff[0, frame] = (float)((bufferByte[frame] - 128) / 128.0);
                                }
                                encoder.Write(dataBuff);
                            }
                            else
                            {
                                // Copies the raw bytes into shorts in memory order, which matches
                                // WAV's little-endian samples on a little-endian machine.
                                Buffer.BlockCopy(bufferByte, 0, bufferShort, 0, bytesRead);
                                int lastFrame = dataBuff.GetLength(1) - 1;
                                for (frame = 0; frame <= lastFrame; frame++)
                                {
                                    // Dividing by 32768 maps the range -32768..32767 to -1.0 up to
                                    // just under 1.0.
                                    dataBuff[0, frame] = (float)(bufferShort[frame] / 32768.0);
                                }
                                encoder.Write(dataBuff);
                            }
                        }
                        else if (is8Bit)
                        {
                            // The samples are interleaved in pairs: sample steps through the
                            // buffer two values at a time, and sample / 2 is the frame number,
                            // always a whole number because sample is even. Every channel count
                            // other than 1 takes this path, and only rows 0 and 1 are filled.
                            int lastSample = dataBuff.GetLength(1) * 2 - 1;
                            sample = 0;
                            while (sample <= lastSample)
                            {
                                dataBuff[0, (int)Math.Round(sample / 2.0)] = (float)((bufferByte[sample] - 128) / 128.0);
                                dataBuff[1, (int)Math.Round(sample / 2.0)] = (float)((bufferByte[sample + 1] - 128) / 128.0);
                                sample += 2;
                            }
                            encoder.Write(dataBuff);
                        }
                        else
                        {
                            Buffer.BlockCopy(bufferByte, 0, bufferShort, 0, bytesRead);
                            int lastSample = dataBuff.GetLength(1) * 2 - 1;
                            sample = 0;
                            while (sample <= lastSample)
                            {
                                dataBuff[0, (int)Math.Round(sample / 2.0)] = (float)(bufferShort[sample] / 32768.0);
                                dataBuff[1, (int)Math.Round(sample / 2.0)] = (float)(bufferShort[sample + 1] / 32768.0);
                                sample += 2;
                            }
                            encoder.Write(dataBuff);
                        }
                    }
                }
                // Flushes the encoder after the last chunk.
                encoder.Finish();
                fileStream.Close();
                if (this.Mp3ConvertFinishEvent != null)
                {
                    this.Mp3ConvertFinishEvent.Invoke(false);
                }
            }
            catch (Exception ex)
            {
                // The VB runtime error state is set and then cleared around the finish event, so
                // Err is empty afterwards.
                ProjectData.SetProjectError(ex);
                if (this.Mp3ConvertFinishEvent != null)
                {
                    this.Mp3ConvertFinishEvent.Invoke(true);
                }
                ProjectData.ClearProjectError();
            }
        }

        public void ConvertWavToMp3(string sourceFileName, string targetFileName, int Mp3Kbps, Id3Info id3)
        {
            try
            {
                this.FilterId3Info(ref id3);
                Lame.BE_VERSION version = new Lame.BE_VERSION();
                Lame.Lame_encDll.beVersion(version);
                FileStream fileStream = File.Open(sourceFileName, FileMode.Open, FileAccess.Read);
                Stream stream = fileStream;
                Lame.WaveFormat waveFormat = WaveFile.ReadHeader(ref stream);
                fileStream = (FileStream)stream;
                uint samplesPerChunk = 0;
                uint outputBytes = 0;
                uint lameStream = 0;
                // Configures the encoder from the WAV format and bitrate. It returns the values
                // per chunk and the output size used to allocate the buffers below, plus the
                // stream handle that every later Lame call uses.
                Lame.Lame_encDll.beInitStream(new Lame.BE_CONFIG(waveFormat, checked((uint)Mp3Kbps)), ref samplesPerChunk, ref outputBytes, ref lameStream);
                short[] bufferShort = new short[checked((int)samplesPerChunk)];
                byte[] mp3Buffer = new byte[checked((int)outputBytes)];
                bool is8Bit = true;
                if (waveFormat.wBitsPerSample == 16)
                {
                    is8Bit = false;
                }
                byte[] bufferByte;
                if (is8Bit)
                {
                    // Samples are counted as single interleaved values, not frames, so 16-bit
                    // input needs two bytes for each one.
                    bufferByte = new byte[checked((int)samplesPerChunk)];
                }
                else
                {
                    bufferByte = new byte[checked((int)(samplesPerChunk * 2L))];
                }
                FileStream targetStream = File.Open(targetFileName, FileMode.Create, FileAccess.Write);
                fileStream.Seek(waveFormat.dataPosition, SeekOrigin.Begin);
                while (true)
                {
                    int bytesRead = fileStream.Read(bufferByte, 0, bufferByte.Length);
                    if (bytesRead <= 0)
                    {
                        break;
                    }
                    if (this.Mp3ConvertProgressEvent != null)
                    {
                        this.Mp3ConvertProgressEvent.Invoke(checked((int)fileStream.Position), checked((int)fileStream.Length));
                    }
                    int samples;
                    if (is8Bit)
                    {
                        samples = bytesRead;
                        int lastSample = bytesRead - 1;
                        for (int i = 0; i <= lastSample; i++)
                        {
                            // Converts unsigned 8-bit samples to signed 16-bit: 0 becomes -32767,
                            // 128 becomes 0 and 255 becomes 32511.
                            bufferShort[i] = checked((short)Math.Round((float)(bufferByte[i] - 128) / 128.0 * 32767.0));
                        }
                    }
                    else
                    {
                        // Each 16-bit value takes two bytes of the buffer.
                        samples = checked((int)Math.Round(bytesRead / 2.0));
                        Buffer.BlockCopy(bufferByte, 0, bufferShort, 0, bytesRead);
                    }
                    // outputBytes is passed by ref and set to the number of bytes this chunk
                    // produced, which are the only bytes written from mp3Buffer.
                    Lame.Lame_encDll.beEncodeChunk(lameStream, checked((uint)samples), bufferShort, mp3Buffer, ref outputBytes);
                    targetStream.Write(mp3Buffer, 0, checked((int)outputBytes));
                }
                // Flushes the remaining MP3 data into mp3Buffer. It is written out before
                // beCloseStream releases the handle.
                Lame.Lame_encDll.beDeinitStream(lameStream, mp3Buffer, ref outputBytes);
                targetStream.Write(mp3Buffer, 0, checked((int)outputBytes));
                Lame.Lame_encDll.beCloseStream(lameStream);
                fileStream.Close();
                targetStream.Close();
                // Tags are added only after both streams are closed, and only if at least one
                // field survived FilterId3Info.
                if (id3.InfoTitle != null || id3.InfoYear != null || id3.InfoArtist != null || id3.InfoGenre != null || id3.InfoAlbum != null || id3.InfoComments != null)
                {
                    UltraID3 ultraID = new UltraID3();
                    try
                    {
                        ultraID.Read(targetFileName);
                        if (id3.InfoTitle != null)
                        {
                            ultraID.Title = id3.InfoTitle;
                        }
                        if (id3.InfoYear != null)
                        {
                            // Conversions.ToShort throws on a non-numeric year such as "1990s".
                            // The inner catch swallows the error, Write is skipped so no tags are
                            // added, and the conversion still reports success.
                            ultraID.Year = new short?(Conversions.ToShort(id3.InfoYear));
                        }
                        if (id3.InfoArtist != null)
                        {
                            ultraID.Artist = id3.InfoArtist;
                        }
                        if (id3.InfoGenre != null)
                        {
                            ultraID.Genre = id3.InfoGenre;
                        }
                        if (id3.InfoAlbum != null)
                        {
                            ultraID.Album = id3.InfoAlbum;
                        }
                        if (id3.InfoComments != null)
                        {
                            ultraID.Comments = id3.InfoComments;
                        }
                        ultraID.Write();
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
                if (this.Mp3ConvertFinishEvent != null)
                {
                    this.Mp3ConvertFinishEvent.Invoke(false);
                }
            }
            catch (Exception ex2)
            {
                ProjectData.SetProjectError(ex2);
                if (this.Mp3ConvertFinishEvent != null)
                {
                    this.Mp3ConvertFinishEvent.Invoke(true);
                }
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The synchronized accessors lock the instance while a handler is added or removed. Each
        /// call builds a new combined delegate.
        /// </summary>
        public event Mp3ConvertProgressEventHandler Mp3ConvertProgress
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                this.Mp3ConvertProgressEvent = (Mp3ConvertProgressEventHandler)Delegate.Combine(this.Mp3ConvertProgressEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                this.Mp3ConvertProgressEvent = (Mp3ConvertProgressEventHandler)Delegate.Remove(this.Mp3ConvertProgressEvent, value);
            }
        }

        public event Mp3ConvertFinishEventHandler Mp3ConvertFinish
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            add
            {
                this.Mp3ConvertFinishEvent = (Mp3ConvertFinishEventHandler)Delegate.Combine(this.Mp3ConvertFinishEvent, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            [DebuggerNonUserCode]
            remove
            {
                this.Mp3ConvertFinishEvent = (Mp3ConvertFinishEventHandler)Delegate.Remove(this.Mp3ConvertFinishEvent, value);
            }
        }
    }
}
