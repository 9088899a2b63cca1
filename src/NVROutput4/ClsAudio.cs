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
        public delegate void Mp3ConvertFinishEventHandler(bool HasError);
        public delegate void Mp3ConvertProgressEventHandler(int current, int total);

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
                Lame.WaveFormat waveFormat = WaveFile.ReadHeader(ref stream);
                fileStream = (FileStream)stream;
                fileStream.Seek((long)waveFormat.dataPosition, SeekOrigin.Begin);
                Xiph.Easy.OggVorbis.OggVorbisEncoderSetup oggVorbisEncoderSetup = new Xiph.Easy.OggVorbis.OggVorbisEncoderSetup();
                oggVorbisEncoderSetup.Channels = (int)waveFormat.nChannels;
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
                FileStream stream2 = new FileStream(targetFileName, FileMode.Create);
                Xiph.Easy.AudioEncoderState encorder = oggVorbisEncoderSetup.StartEncode(stream2);
                bool flag = true;
                if ((int)waveFormat.wBitsPerSample == 16)
                {
                    flag = false;
                }
                byte[] bufferByte;
                if (flag)
                {
                    bufferByte = new byte[1024 * (int)waveFormat.nChannels - 1 + 1];
                }
                else
                {
                    bufferByte = new byte[1024 * (int)waveFormat.nChannels * 2 - 1 + 1];
                }
                short[] bufferShort = new short[1024 * (int)waveFormat.nChannels - 1 + 1];
                float[,] dataBuff = new float[(int)waveFormat.nChannels - 1 + 1, 1024];
                int num;
                while (true)
                {
                    num = fileStream.Read(bufferByte, 0, bufferByte.Length);
                    if (num <= 0)
                    {
                        break;
                    }
                    if (num < bufferByte.Length)
                    {
                        dataBuff = new float[(int)waveFormat.nChannels - 1 + 1, num / (bufferByte.Length / 1024)];
                    }
                    if (this.Mp3ConvertProgressEvent != null)
                    {
                        this.Mp3ConvertProgressEvent.Invoke(checked((int)fileStream.Position), checked((int)fileStream.Length));
                    }
                    int num2;
                    int num4;
                    checked
                    {
                        if ((int)waveFormat.nChannels == 1)
                        {
                            if (flag)
                            {
                                int num3 = dataBuff.GetLength(1) - 1;
                                for (num2 = 0; num2 <= num3; num2++)
                                {
                                    dataBuff[0, num2] = (float)(unchecked((double)(bufferByte[num2] - 128)) / 128.0);
                                }
                                encorder.Write(dataBuff);
                            }
                            else
                            {
                                Buffer.BlockCopy(bufferByte, 0, bufferShort, 0, num);
                                int num3 = dataBuff.GetLength(1) - 1;
                                for (num2 = 0; num2 <= num3; num2++)
                                {
                                    dataBuff[0, num2] = (float)(unchecked((double)bufferShort[num2]) / 32768.0);
                                }
                                encorder.Write(dataBuff);
                            }
                        }
                        else if (flag)
                        {
                            int num3 = dataBuff.GetLength(1) * 2 - 1;
                            num4 = 0;
                            while (num4 <= num3)
                            {
                                dataBuff[0, (int)Math.Round((double)num4 / 2.0)] = (float)(unchecked((double)(bufferByte[num4] - 128)) / 128.0);
                                dataBuff[1, (int)Math.Round((double)num4 / 2.0)] = (float)(unchecked((double)(bufferByte[num4 + 1] - 128)) / 128.0);
                                num4 += 2;
                            }
                            encorder.Write(dataBuff);
                        }
                        else
                        {
                            Buffer.BlockCopy(bufferByte, 0, bufferShort, 0, num);
                            int num3 = dataBuff.GetLength(1) * 2 - 1;
                            num4 = 0;
                            while (num4 <= num3)
                            {
                                dataBuff[0, (int)Math.Round((double)num4 / 2.0)] = (float)(unchecked((double)bufferShort[num4]) / 32768.0);
                                dataBuff[1, (int)Math.Round((double)num4 / 2.0)] = (float)(unchecked((double)bufferShort[num4 + 1]) / 32768.0);
                                num4 += 2;
                            }
                            encorder.Write(dataBuff);
                        }
                    }
                }
                encorder.Finish();
                fileStream.Close();
                if (this.Mp3ConvertFinishEvent != null)
                {
                    this.Mp3ConvertFinishEvent.Invoke(false);
                }
            }
            catch (Exception ex)
            {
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
                uint num4 = 0;
                uint num3 = 0;
                uint num2 = 0;
                uint num = Lame.Lame_encDll.beInitStream(new Lame.BE_CONFIG(waveFormat, checked((uint)Mp3Kbps)), ref num4, ref num3, ref num2);
                short[] bufferFloat = new short[checked((int)(unchecked((long)num4) - 1L) + 1)];
                byte[] cry = new byte[checked((int)(unchecked((long)num3) - 1L) + 1)];
                bool flag = true;
                if ((int)waveFormat.wBitsPerSample == 16)
                {
                    flag = false;
                }
                byte[] bufferByte;
                if (flag)
                {
                    bufferByte = new byte[checked((int)(unchecked((long)num4) - 1L) + 1)];
                }
                else
                {
                    bufferByte = new byte[checked((int)(unchecked((long)num4) * 2L - 1L) + 1)];
                }
                FileStream stream2 = File.Open(targetFileName, FileMode.Create, FileAccess.Write);
                fileStream.Seek((long)waveFormat.dataPosition, SeekOrigin.Begin);
                while (true)
                {
                    int num5 = fileStream.Read(bufferByte, 0, bufferByte.Length);
                    if (num5 <= 0)
                    {
                        break;
                    }
                    if (this.Mp3ConvertProgressEvent != null)
                    {
                        this.Mp3ConvertProgressEvent.Invoke(checked((int)fileStream.Position), checked((int)fileStream.Length));
                    }
                    int item = checked((int)Math.Round((double)num5 / 2.0));
                    if (flag)
                    {
                        item = num5;
                        int num6 = num5 - 1;
                        for (int i = 0; i <= num6; i++)
                        {
                            bufferFloat[i] = checked((short)Math.Round((float)(bufferByte[i] - 128) / 128.0 * 32767.0));
                        }
                    }
                    else
                    {
                        item = checked((int)Math.Round((double)num5 / 2.0));
                        Buffer.BlockCopy(bufferByte, 0, bufferFloat, 0, num5);
                    }
                    num = Lame.Lame_encDll.beEncodeChunk(num2, checked((uint)item), bufferFloat, cry, ref num3);
                    stream2.Write(cry, 0, checked((int)num3));
                }
                num = Lame.Lame_encDll.beDeinitStream(num2, cry, ref num3);
                stream2.Write(cry, 0, checked((int)num3));
                num = Lame.Lame_encDll.beCloseStream(num2);
                fileStream.Close();
                stream2.Close();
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
