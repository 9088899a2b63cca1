/*
 * Exercises the clsTTS speech wrapper: choosing voices, blocking and background speaking into wave
 * files, pause, resume and stop, and reading the application path from the registry. The
 * background tests share one helper that starts a long text and signals a ManualResetEvent from
 * VoiceEnd, so each test can wait with a timeout and then inspect the recorded end flags. Wave
 * output is checked through WaveInfo for format and duration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using NVROutput4;
using TTSClass;
using Xunit;

namespace DallaRix.Tests
{
    public class TTSClassTests
    {
        /// <summary>
        /// 150 repeats make the speech last well over 60 seconds, so the background job is still
        /// running when a test stops or pauses it.
        /// </summary>
        private static readonly string LongText = string.Concat(Enumerable.Repeat("This is a rather long sentence that keeps the voice busy for a while. ", 150));

        private static clsTTS English()
        {
            var tts = new clsTTS();
            // A voice's key is used directly as VoiceIndex.
            tts.VoiceIndex = tts.Voices(false, 0).First(v => v.language == "US English").key;
            return tts;
        }

        private static string TempWave()
        {
            return Path.Combine(Path.GetTempPath(), "dallarix-tts-" + Guid.NewGuid().ToString("N") + ".wav");
        }

        [Fact]
        public void Voices_ListAndSelect()
        {
            var tts = new clsTTS();
            clsTTS.VoiceItem[] all = tts.Voices(false, 0);
            Assert.True(all.Length > 10);
            // A second listing from the same instance returns the same cached array object, and a
            // fresh instance lists the same number of voices.
            Assert.Same(all, tts.Voices(false, 1));
            Assert.Equal(all.Length, new clsTTS().Voices(false, 1).Length);
            clsTTS.VoiceItem english = all.First(v => v.language == "US English");
            Assert.Equal("English (America),  US English", english.showname);
            tts.VoiceIndex = english.key;
            // Setting VoiceIndex must make Voice return that exact item instance.
            Assert.Same(english, tts.Voice);
            tts.Voice = all[0];
            Assert.Equal(0, tts.VoiceIndex);
            // An index equal to the list length is out of range and falls back to 0.
            tts.VoiceIndex = all.Length;
            Assert.Equal(0, tts.VoiceIndex);
        }

        [Fact]
        public void TrialVelterelVoices_AreKeptOrDroppedByFlag()
        {
            var tts = new clsTTS();
            Assert.True(tts.getflagfromstr("Velterel Anna Trial", "Velterel Anna"));
            Assert.False(tts.getflagfromstr("Velterel Anna", "Velterel Anna"));
            // getflagfromstr is the inverse of getflagfromstr2 for the named vendor: it is true
            // only for the trial variant, and for another vendor both return true.
            Assert.False(tts.getflagfromstr2("Velterel Anna Trial", "Velterel Anna"));
            Assert.True(tts.getflagfromstr2("Velterel Anna", "Velterel Anna"));
            Assert.True(tts.getflagfromstr("Anna", "Other") && tts.getflagfromstr2("Anna Trial", "Other"));
        }

        [Fact]
        public void Speak_WritesWaveAndEndsWithHighlights()
        {
            clsTTS tts = English();
            var ends = new List<bool>();
            var words = new List<(int, int)>();
            tts.VoiceEnd += manual => ends.Add(manual);
            tts.VoiceHighLight += (pos, len) => words.Add((pos, len));
            string path = TempWave();
            tts.Speak("Hello big world", tts.VoiceIndex, 0, path, "SAFT16kHz16BitStereo");
            var info = new WaveInfo();
            info.GetWaveHeaderInfo(path);
            Assert.Equal((2, 16000), (info.nChannels, info.nSamplesPerSec));
            Assert.True(info.GetDuration() > 0.5);
            Assert.Equal(new[] { (0, 5), (6, 3), (10, 5) }, words);
            // A normal finish raises VoiceEnd once with false, meaning not stopped by hand.
            Assert.Equal(new[] { false }, ends);
            Assert.Equal(clsTTS.Status.Ready, tts.GetStatus());

            long size = new FileInfo(path).Length;
            tts.Speak("Hello again");
            // A later Speak without a file name must leave the earlier file's size unchanged.
            Assert.Equal(size, new FileInfo(path).Length);
            Assert.Equal(new[] { false, false }, ends);
            new clsTTS().Speak("Hello", filename: TempWave());
        }

        [Fact]
        public void FormatsAndClamps()
        {
            var tts = new clsTTS();
            Assert.Equal(new ClsVoice().GetSupportFormats(), tts.GetSupportFormats());
            // Both classes must report the same 36 formats in the same order.
            Assert.Equal(36, tts.GetSupportFormats().Length);
            tts.Rate = 11;
            tts.Volumne = 101;
            // Out-of-range values are clamped: 11 becomes 10, 101 becomes 100, −11 becomes −10 and
            // −1 becomes 0.
            Assert.Equal((10, 100), (tts.Rate, tts.Volumne));
            tts.Rate = -11;
            tts.Volumne = -1;
            Assert.Equal((-10, 0), (tts.Rate, tts.Volumne));
        }

        private static (clsTTS, List<bool>, ManualResetEvent) Begin(string path)
        {
            clsTTS tts = English();
            var ends = new List<bool>();
            var done = new ManualResetEvent(false);
            // VoiceEnd may fire on another thread, so the list is locked, and done wakes the
            // waiting test.
            tts.VoiceEnd += manual => { lock (ends) ends.Add(manual); done.Set(); };
            tts.BeginSpeak(LongText, tts.VoiceIndex, 0, path);
            return (tts, ends, done);
        }

        [Fact]
        public void BeginSpeak_ReturnsAtOnceAndEndsWhenTheFileIsDone()
        {
            string path = TempWave();
            var (tts, ends, done) = Begin(path);
            // BeginSpeak returns at once while speech continues, so the status is Speaking right
            // after the call.
            Assert.Equal(clsTTS.Status.Speaking, tts.GetStatus());
            Assert.True(done.WaitOne(60000));
            // The short sleep gives a second VoiceEnd time to arrive, so the single-entry
            // assertion would catch it.
            Thread.Sleep(200);
            Assert.Equal(new[] { false }, ends);
            var info = new WaveInfo();
            info.GetWaveHeaderInfo(path);
            Assert.True(info.GetDuration() > 60);

            long size = new FileInfo(path).Length;
            // Resetting is required, or the earlier signal would satisfy the next wait
            // immediately.
            done.Reset();
            tts.BeginSpeak("Hello again");
            Assert.True(done.WaitOne(10000));
            Assert.Equal(size, new FileInfo(path).Length);
        }

        [Fact]
        public void EndSpeak_StopsWithManualEnd()
        {
            string path = TempWave();
            var (tts, ends, done) = Begin(path);
            tts.EndSpeak();
            Assert.True(done.WaitOne(10000));
            Thread.Sleep(200);
            // Stopping by hand must report true exactly once and return to Ready.
            Assert.Equal(new[] { true }, ends);
            Assert.Equal(clsTTS.Status.Ready, tts.GetStatus());
            var info = new WaveInfo();
            info.GetWaveHeaderInfo(path);
            // Stopping early leaves a wave shorter than the full text's 60 seconds or more.
            Assert.True(info.GetDuration() < 60);
        }

        [Fact]
        public void PauseAndResume_ChangeStatusAndRaiseEvents()
        {
            var (tts, ends, done) = Begin(TempWave());
            var raised = new List<string>();
            tts.VoicePausing += () => raised.Add("pausing");
            tts.VoiceResuming += () => raised.Add("resuming");
            tts.PauseSpeak();
            Assert.Equal(clsTTS.Status.Pausing, tts.GetStatus());
            // While paused, no end event may arrive within half a second.
            Assert.False(done.WaitOne(500));
            tts.ResumeSpeak();
            Assert.Equal(clsTTS.Status.Speaking, tts.GetStatus());
            Assert.Equal(new[] { "pausing", "resuming" }, raised);
            Assert.True(done.WaitOne(60000));
            Thread.Sleep(200);
            // After resuming, the run ends naturally, so no end flag may be true.
            Assert.DoesNotContain(true, ends);
        }

        [Fact]
        public void GetAPPPathbyReg_ReadsTheRegistryOrFallsBack()
        {
            var tts = new clsTTS();
            // Passing false keeps the delete from throwing when the key is already absent, so the
            // fallback under the Personal folder is tested.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Dallarix10", false);
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\NaturalSoft\Settings", tts.GetAPPPathbyReg());
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Dallarix10"))
                key.SetValue("apppath", "/opt/dallarix");
            Assert.Equal("/opt/dallarix", tts.GetAPPPathbyReg());
            // The key is removed again so later runs start from the fallback case.
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Dallarix10", false);
        }
    }
}
