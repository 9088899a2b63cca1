// Stand-in helper, not outside code itself: synthesis with Debian's libespeak-ng through P/Invoke (22050 Hz,
// 16-bit mono), with the word positions it reports, for the SAPI 5 stand-in.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace EspeakNg
{
    internal static class EspeakSynth
    {
        private const string Lib = "libespeak-ng.so.1";
        private const int AudioOutputSynchronous = 2;
        private const int EventWord = 1;
        private const int ParamRate = 1;
        private const int ParamVolume = 2;
        private const int ParamPunctuation = 5;
        private const uint CharsUtf8 = 1;
        private const uint Ssml = 0x10;
        public const int DefaultRate = 175;

        private delegate int SynthCallback(IntPtr wav, int numsamples, IntPtr events);

        [DllImport(Lib)]
        private static extern int espeak_Initialize(int output, int buflength, string path, int options);
        [DllImport(Lib)]
        private static extern void espeak_SetSynthCallback(SynthCallback callback);
        [DllImport(Lib)]
        private static extern int espeak_SetVoiceByName(string name);
        [DllImport(Lib)]
        private static extern int espeak_SetParameter(int parameter, int value, int relative);
        [DllImport(Lib)]
        private static extern int espeak_Synth(byte[] text, UIntPtr size, uint position, int positionType, uint endPosition, uint flags, IntPtr uniqueIdentifier, IntPtr userData);
        [DllImport(Lib)]
        private static extern int espeak_Synchronize();

        public static int SampleRate;
        private static readonly object gate = new object();
        private static SynthCallback callback;
        private static Func<short[], List<int[]>, bool> current;

        private static int OnSynth(IntPtr wav, int numsamples, IntPtr events)
        {
            List<int[]> words = new List<int[]>();
            int size = 24 + 2 * IntPtr.Size;
            for (IntPtr e = events; e != IntPtr.Zero && Marshal.ReadInt32(e) != 0; e += size)
            {
                if (Marshal.ReadInt32(e) == EventWord)
                    words.Add(new int[] { Marshal.ReadInt32(e, 8) - 1, Marshal.ReadInt32(e, 12) });
            }
            short[] samples = new short[wav == IntPtr.Zero ? 0 : numsamples];
            if (samples.Length > 0)
                Marshal.Copy(wav, samples, 0, samples.Length);
            return current(samples, words) ? 0 : 1;
        }

        // Speaks text with the voice; chunk gets the samples and the words (0-based character position, length)
        // and returns false to stop. Only one text is spoken at a time in a process.
        public static void Speak(string voice, int wordsPerMinute, int volume, bool ssml, bool punctuation, string text, Func<short[], List<int[]>, bool> chunk)
        {
            lock (gate)
            {
                if (callback == null)
                {
                    SampleRate = espeak_Initialize(AudioOutputSynchronous, 0, null, 0);
                    if (SampleRate <= 0)
                        throw new InvalidOperationException("espeak-ng could not be initialized");
                    callback = OnSynth;
                    espeak_SetSynthCallback(callback);
                }
                current = chunk;
                espeak_SetVoiceByName(voice);
                espeak_SetParameter(ParamRate, wordsPerMinute, 0);
                espeak_SetParameter(ParamVolume, volume, 0);
                espeak_SetParameter(ParamPunctuation, punctuation ? 1 : 0, 0);
                byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
                espeak_Synth(bytes, (UIntPtr)bytes.Length, 0, 1, 0, CharsUtf8 | (ssml ? Ssml : 0), IntPtr.Zero, IntPtr.Zero);
                espeak_Synchronize();
            }
        }
    }
}
