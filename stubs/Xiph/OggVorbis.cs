// Stand-in for the Xiph.Easy Ogg Vorbis encoder, over Debian's oggenc (vorbis-tools) through a pipe: the samples
// go to its standard input as 16-bit raw PCM, and the Ogg Vorbis stream it writes is copied into the target stream.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace Xiph.Easy
{
    public class AudioEncoderState
    {
        private readonly Process process;
        private readonly Stream target;
        private readonly Task copy;

        internal AudioEncoderState(Process process, Stream target)
        {
            this.process = process;
            this.target = target;
            copy = process.StandardOutput.BaseStream.CopyToAsync(target);
        }

        // data[channel, sample], from -1 to 1.
        public void Write(float[,] data)
        {
            int channels = data.GetLength(0);
            int samples = data.GetLength(1);
            byte[] pcm = new byte[channels * samples * 2];
            for (int i = 0; i < samples; i++)
            {
                for (int c = 0; c < channels; c++)
                {
                    short value = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(data[c, i] * 32768.0)));
                    int at = (i * channels + c) * 2;
                    pcm[at] = (byte)value;
                    pcm[at + 1] = (byte)(value >> 8);
                }
            }
            process.StandardInput.BaseStream.Write(pcm, 0, pcm.Length);
        }

        public void Finish()
        {
            process.StandardInput.Close();
            copy.Wait();
            process.WaitForExit();
            target.Close();
        }
    }
}

namespace Xiph.Easy.OggVorbis
{
    public class VorbisBitrate
    {
        public float Quality;
    }

    public static class VorbisBitrates
    {
        // quality from -1 to 10, as oggenc's -q
        public static VorbisBitrate VariableBitrate(float quality)
        {
            VorbisBitrate bitrate = new VorbisBitrate();
            bitrate.Quality = quality;
            return bitrate;
        }
    }

    public class VorbisComments
    {
        internal readonly List<KeyValuePair<string, string>> Tags = new List<KeyValuePair<string, string>>();

        public void AddTag(string tag, string value)
        {
            Tags.Add(new KeyValuePair<string, string>(tag, value));
        }
    }

    public class OggVorbisEncoderSetup
    {
        public int Channels;
        public int SampleRate;
        public VorbisComments Comments = new VorbisComments();
        public VorbisBitrate BitRate = VorbisBitrates.VariableBitrate(3);

        private static string Quote(string value)
        {
            return "\"" + value.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        public AudioEncoderState StartEncode(Stream target)
        {
            StringBuilder args = new StringBuilder();
            args.AppendFormat(CultureInfo.InvariantCulture, "-Q --raw --raw-chan={0} --raw-rate={1} --raw-bits=16 -q {2}", Channels, SampleRate, BitRate.Quality);
            foreach (KeyValuePair<string, string> tag in Comments.Tags)
                args.Append(" -c ").Append(Quote(tag.Key + "=" + tag.Value));
            args.Append(" -o - -");
            ProcessStartInfo info = new ProcessStartInfo("oggenc", args.ToString());
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            return new AudioEncoderState(Process.Start(info), target);
        }
    }
}
