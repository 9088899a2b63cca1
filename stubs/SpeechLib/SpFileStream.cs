// Stand-in for SAPI 5's SpFileStream and SpAudioFormat: a WAV file laid out as SAPI writes it (RIFF, an 18-byte
// fmt chunk, then the data chunk, so the data size sits at offset 42), in the format its Format.Type names.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace SpeechLib
{
    public class SpAudioFormat
    {
        public SpeechAudioFormatType Type { get; set; } = SpeechAudioFormatType.SAFT22kHz16BitMono;

        // Samples per second, bits per sample and channels, from the SAFT name.
        internal int[] WaveFormat()
        {
            Match m = Regex.Match(Type.ToString(), @"^SAFT(\d+)kHz(\d+)Bit(Mono|Stereo)$");
            if (!m.Success)
                return new int[] { 22050, 16, 1 };
            int khz = int.Parse(m.Groups[1].Value);
            int rate = khz == 11 || khz == 22 || khz == 44 ? khz * 11025 / 11 : khz * 1000;
            return new int[] { rate, int.Parse(m.Groups[2].Value), m.Groups[3].Value == "Stereo" ? 2 : 1 };
        }
    }

    public class SpFileStream : ISpeechFileStream
    {
        private const int HeaderSize = 46;
        private FileStream file;

        public SpAudioFormat Format { get; set; } = new SpAudioFormat();

        public void Open(string FileName, SpeechStreamFileMode FileMode = SpeechStreamFileMode.SSFMOpenForRead, bool DoEvents = false)
        {
            if (FileMode == SpeechStreamFileMode.SSFMCreateForWrite)
            {
                file = new FileStream(FileName, System.IO.FileMode.Create, FileAccess.ReadWrite);
                file.Write(new byte[HeaderSize], 0, HeaderSize);
            }
            else
                file = new FileStream(FileName, System.IO.FileMode.Open, FileAccess.Read);
        }

        // Adds 16-bit mono samples at the given rate, converted to this stream's format.
        internal void Write(short[] samples, int sampleRate)
        {
            int[] format = Format.WaveFormat();
            int count = (int)((long)samples.Length * format[0] / sampleRate);
            byte[] bytes = new byte[count * format[2] * format[1] / 8];
            int at = 0;
            for (int i = 0; i < count; i++)
            {
                double src = (double)i * sampleRate / format[0];
                int k = (int)src;
                double next = k + 1 < samples.Length ? samples[k + 1] : samples[k];
                short value = (short)(samples[k] + (next - samples[k]) * (src - k));
                for (int c = 0; c < format[2]; c++)
                {
                    if (format[1] == 8)
                        bytes[at++] = (byte)((value >> 8) + 128);
                    else
                    {
                        bytes[at++] = (byte)value;
                        bytes[at++] = (byte)(value >> 8);
                    }
                }
            }
            file.Write(bytes, 0, bytes.Length);
        }

        public void Close()
        {
            if (file == null)
                return;
            if (file.CanWrite)
            {
                int[] format = Format.WaveFormat();
                int dataSize = (int)file.Length - HeaderSize;
                BinaryWriter writer = new BinaryWriter(file, Encoding.ASCII);
                file.Position = 0;
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(dataSize + HeaderSize - 8);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(18);
                writer.Write((short)1);
                writer.Write((short)format[2]);
                writer.Write(format[0]);
                writer.Write(format[0] * format[2] * format[1] / 8);
                writer.Write((short)(format[2] * format[1] / 8));
                writer.Write((short)format[1]);
                writer.Write((short)0);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(dataSize);
                writer.Flush();
            }
            file.Close();
            file = null;
        }
    }
}
