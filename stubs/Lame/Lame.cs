// Stand-in for the LAME encoder DLL wrapper (Lame_encDll with its BE_CONFIG, BE_VERSION and WaveFormat) that
// ClsAudio calls, over Debian's libmp3lame0 (libmp3lame.so.0) through P/Invoke.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Lame
{
    public class WaveFormat
    {
        public short nChannels;
        public int nSamplesPerSec;
        public short wBitsPerSample;
        public long dataPosition;
    }

    public class BE_VERSION
    {
        public string Version;
    }

    public class BE_CONFIG
    {
        public WaveFormat format;
        public uint dwBitrate;

        public BE_CONFIG(WaveFormat format, uint MpegBitRate)
        {
            this.format = format;
            dwBitrate = MpegBitRate;
        }
    }

    public static class Lame_encDll
    {
        private const string Lib = "libmp3lame.so.0";
        private const int FrameSamples = 1152;
        public const uint BE_ERR_SUCCESSFUL = 0;
        public const uint BE_ERR_INVALID_HANDLE = 5;

        [DllImport(Lib)]
        private static extern IntPtr get_lame_version();
        [DllImport(Lib)]
        private static extern IntPtr lame_init();
        [DllImport(Lib)]
        private static extern int lame_set_num_channels(IntPtr gfp, int channels);
        [DllImport(Lib)]
        private static extern int lame_set_in_samplerate(IntPtr gfp, int rate);
        [DllImport(Lib)]
        private static extern int lame_set_brate(IntPtr gfp, int kbps);
        [DllImport(Lib)]
        private static extern int lame_set_mode(IntPtr gfp, int mode);
        [DllImport(Lib)]
        private static extern int lame_init_params(IntPtr gfp);
        [DllImport(Lib)]
        private static extern int lame_encode_buffer(IntPtr gfp, short[] left, short[] right, int samples, byte[] mp3buf, int size);
        [DllImport(Lib)]
        private static extern int lame_encode_buffer_interleaved(IntPtr gfp, short[] pcm, int samplesPerChannel, byte[] mp3buf, int size);
        [DllImport(Lib)]
        private static extern int lame_encode_flush(IntPtr gfp, byte[] mp3buf, int size);
        [DllImport(Lib)]
        private static extern int lame_close(IntPtr gfp);

        private static readonly Dictionary<uint, KeyValuePair<IntPtr, int>> streams = new Dictionary<uint, KeyValuePair<IntPtr, int>>();
        private static uint lastStream;

        public static uint beVersion(BE_VERSION version)
        {
            version.Version = Marshal.PtrToStringAnsi(get_lame_version());
            return BE_ERR_SUCCESSFUL;
        }

        // dwSamples: the 16-bit samples (of all channels) to pass to each beEncodeChunk; dwBufferSize: the bytes it may write.
        public static uint beInitStream(BE_CONFIG config, ref uint dwSamples, ref uint dwBufferSize, ref uint hbeStream)
        {
            int channels = config.format.nChannels;
            IntPtr gfp = lame_init();
            lame_set_num_channels(gfp, channels);
            lame_set_in_samplerate(gfp, config.format.nSamplesPerSec);
            lame_set_brate(gfp, (int)config.dwBitrate);
            // The mode comes only from the channel count, 3 (mono) for one channel and otherwise 1
            // (joint stereo), whereas the LAME encoder DLL reads it from the mode field of its
            // config, which this config does not have.
            lame_set_mode(gfp, channels == 1 ? 3 : 1);
            if (lame_init_params(gfp) < 0)
            {
                lame_close(gfp);
                return BE_ERR_INVALID_HANDLE;
            }
            lock (streams)
            {
                hbeStream = ++lastStream;
                streams[hbeStream] = new KeyValuePair<IntPtr, int>(gfp, channels);
            }
            // Each chunk is always one 1152-sample frame per channel, e.g. 2304 values for stereo,
            // while the LAME encoder DLL reports its real frame size, which is 576 per channel at
            // the lower MPEG-2 sample rates.
            dwSamples = (uint)(FrameSamples * channels);
            dwBufferSize = dwSamples * 5 / 4 + 7200;
            return BE_ERR_SUCCESSFUL;
        }

        public static uint beEncodeChunk(uint hbeStream, uint nSamples, short[] pSamples, byte[] pOutput, ref uint pdwOutput)
        {
            KeyValuePair<IntPtr, int> stream = streams[hbeStream];
            int written = stream.Value == 1
                ? lame_encode_buffer(stream.Key, pSamples, pSamples, (int)nSamples, pOutput, pOutput.Length)
                : lame_encode_buffer_interleaved(stream.Key, pSamples, (int)nSamples / stream.Value, pOutput, pOutput.Length);
            pdwOutput = (uint)Math.Max(written, 0);
            return written < 0 ? BE_ERR_INVALID_HANDLE : BE_ERR_SUCCESSFUL;
        }

        public static uint beDeinitStream(uint hbeStream, byte[] pOutput, ref uint pdwOutput)
        {
            int written = lame_encode_flush(streams[hbeStream].Key, pOutput, pOutput.Length);
            pdwOutput = (uint)Math.Max(written, 0);
            return written < 0 ? BE_ERR_INVALID_HANDLE : BE_ERR_SUCCESSFUL;
        }

        public static uint beCloseStream(uint hbeStream)
        {
            lock (streams)
            {
                lame_close(streams[hbeStream].Key);
                streams.Remove(hbeStream);
            }
            return BE_ERR_SUCCESSFUL;
        }
    }
}
