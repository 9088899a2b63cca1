// Stand-in for SAPI 5's SpVoice, speaking with this machine's TTS, espeak-ng. Rate -10..10 maps to speed
// (0 = espeak-ng's default, +10 about three times faster, -10 about three times slower, as far as espeak-ng goes),
// Volume 0..100. To an SpFileStream it writes the audio; with no output stream (speakers: no device here) it
// drops it. Events: StartStream, Word (0-based character position and length), EndStream.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using EspeakNg;

namespace SpeechLib
{
    public delegate void _ISpeechVoiceEvents_StartStreamEventHandler(int StreamNumber, object StreamPosition);
    public delegate void _ISpeechVoiceEvents_EndStreamEventHandler(int StreamNumber, object StreamPosition);
    public delegate void _ISpeechVoiceEvents_VoiceChangeEventHandler(int StreamNumber, object StreamPosition, SpObjectToken VoiceObjectToken);
    public delegate void _ISpeechVoiceEvents_WordEventHandler(int StreamNumber, object StreamPosition, int CharacterPosition, int Length);
    public delegate void _ISpeechVoiceEvents_VisemeEventHandler(int StreamNumber, object StreamPosition, int Duration, SpeechVisemeType NextVisemeId, SpeechVisemeFeature Feature, SpeechVisemeType CurrentVisemeId);

    internal class SpVoiceStatus : ISpeechVoiceStatus
    {
        internal volatile bool speaking;

        public SpeechRunState RunningState
        {
            get { return speaking ? SpeechRunState.SRSEIsSpeaking : SpeechRunState.SRSEDone; }
        }
    }

    public class SpVoice : ISpeechVoice
    {
        private readonly SpVoiceStatus status = new SpVoiceStatus();
        private readonly ManualResetEvent running = new ManualResetEvent(true);
        private Thread worker;
        private volatile bool purge;
        private int streamNumber;

        public event _ISpeechVoiceEvents_StartStreamEventHandler StartStream;
        public event _ISpeechVoiceEvents_EndStreamEventHandler EndStream;
        public event _ISpeechVoiceEvents_VoiceChangeEventHandler VoiceChange;
        public event _ISpeechVoiceEvents_WordEventHandler Word;
        public event _ISpeechVoiceEvents_VisemeEventHandler Viseme;

        public SpVoice()
        {
            Voice = GetVoices().Item(0);
            Volume = 100;
        }

        public SpObjectToken Voice { get; set; }
        public ISpeechBaseStream AudioOutputStream { get; set; }
        public int Rate { get; set; }
        public int Volume { get; set; }
        public bool AllowAudioOutputFormatChangesOnNextSet { get; set; }
        public int SynchronousSpeakTimeout { get; set; }

        public ISpeechVoiceStatus Status
        {
            get { return status; }
        }

        /// <summary>
        /// Both attribute filters are ignored here, so every espeak-ng voice is returned, whereas
        /// SAPI keeps only the voices that match them.
        /// </summary>
        public ISpeechObjectTokens GetVoices(string RequiredAttributes = "", string OptionalAttributes = "")
        {
            return new SpObjectTokens(EspeakVoices.List().Select(v => new SpObjectToken(v)).ToList());
        }

        public int Speak(string Text, SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault)
        {
            // Even with the async flag, this call blocks until the previous stream has ended,
            // whereas SAPI queues the text and returns at once.
            if ((Flags & SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak) != 0)
            {
                purge = true;
                running.Set();
                WaitUntilDone(-1);
                purge = false;
            }
            else
                WaitUntilDone(-1);
            if (Text == null)
                return 0;
            int stream = ++streamNumber;
            status.speaking = true;
            if ((Flags & SpeechVoiceSpeakFlags.SVSFlagsAsync) != 0)
            {
                // The events of an async call are raised on this background thread, whereas SAPI
                // delivers its events on the thread that owns the voice, so handlers that touch
                // forms need Invoke here.
                worker = new Thread(() => Synthesize(stream, Text, Flags));
                worker.IsBackground = true;
                worker.Start();
            }
            else
                Synthesize(stream, Text, Flags);
            return stream;
        }

        private void Synthesize(int stream, string text, SpeechVoiceSpeakFlags flags)
        {
            SpFileStream output = AudioOutputStream as SpFileStream;
            int rate = Math.Max(-10, Math.Min(10, Rate));
            int wordsPerMinute = (int)Math.Round(EspeakSynth.DefaultRate * Math.Pow(3, rate / 10.0));
            int volume = Math.Max(0, Math.Min(100, Volume));
            long bytes = 0;
            StartStream?.Invoke(stream, 0m);
            EspeakSynth.Speak(Voice.voice.File, wordsPerMinute, volume, (flags & SpeechVoiceSpeakFlags.SVSFIsXML) != 0,
                (flags & SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc) != 0, text, (samples, words) =>
            {
                running.WaitOne();
                if (purge)
                    return false;
                foreach (int[] word in words)
                    Word?.Invoke(stream, (decimal)bytes, word[0], word[1]);
                if (output != null)
                    output.Write(samples, EspeakSynth.SampleRate);
                bytes += samples.Length * 2;
                return true;
            });
            status.speaking = false;
            EndStream?.Invoke(stream, (decimal)bytes);
        }

        public void Pause()
        {
            running.Reset();
        }

        public void Resume()
        {
            running.Set();
        }

        public bool WaitUntilDone(int msTimeout)
        {
            Thread current = worker;
            if (current == null || current == Thread.CurrentThread)
                return true;
            return current.Join(msTimeout < 0 ? Timeout.Infinite : msTimeout);
        }
    }
}
