/*
 * Drives the speech engine and audio converter end to end, writing real temporary wave files and
 * checking what comes back. Each test speaks text into a file named by a fresh GUID, then reads
 * the header back through WaveInfo to check format, data length and duration. The converted MP3
 * and Ogg files are opened with TagLib to check tags, channel count and length against the source
 * wave. The sentence and word helpers are checked against a fixed string with a decimal point and
 * an abbreviation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NVROutput4;
using Xunit;

namespace DallaRix.Tests
{
    public class SpeechAudioTests
    {
        /// <summary>
        /// GUID format "N" gives 32 hex digits with no dashes, so every call yields a new path and
        /// concurrent tests never share a file.
        /// </summary>
        private static string TempFile(string ext)
        {
            return Path.Combine(Path.GetTempPath(), "dallarix-" + Guid.NewGuid().ToString("N") + ext);
        }

        /// <summary>
        /// First throws InvalidOperationException when no United States English voice is installed,
        /// so every test that uses this fails at setup on such a machine.
        /// </summary>
        private static int EnglishKey(ClsVoice voice)
        {
            return voice.Voices().First(v => v.language == "English_United_States").key;
        }

        private static string SpeakToFile(string text, string format)
        {
            var voice = new ClsVoice();
            string path = TempFile(".wav");
            // The third argument is 0 for every call made through this helper.
            voice.Speak(text, EnglishKey(voice), 0, path, format);
            return path;
        }

        private static WaveInfo ReadWave(string path)
        {
            var info = new WaveInfo();
            info.GetWaveHeaderInfo(path);
            return info;
        }

        [Fact]
        public void Voices_ListThisMachinesVoices()
        {
            ClsVoice.VoiceItem[] voices = new ClsVoice().Voices();
            Assert.True(voices.Length > 10);
            ClsVoice.VoiceItem english = voices.First(v => v.language == "English_United_States");
            Assert.Equal("Male", english.gender);
            Assert.Equal("English (America)", english.shortshowname);
            // Every voice id must be unique: the distinct count has to equal the full count.
            Assert.Equal(voices.Length, voices.Select(v => v.id).Distinct().Count());
        }

        [Fact]
        public void TrialNaturalSoftVoices_AreLeftOut()
        {
            var voice = new ClsVoice();
            // A name that is the expected name plus a "Trial" suffix is rejected, while the exact
            // name, or "Trial" with a different expected name, is accepted.
            Assert.False(voice.getflagfromstr2("NaturalSoft Paul Trial", "NaturalSoft Paul"));
            Assert.True(voice.getflagfromstr2("NaturalSoft Paul", "NaturalSoft Paul"));
            Assert.True(voice.getflagfromstr2("Trial", "Other vendor"));
        }

        [Fact]
        public void Speak_WritesSapiWave_WhoseDurationGrowsWithTheText()
        {
            string shortWave = SpeakToFile("Hello there.", "SAFT22kHz16BitMono");
            string longWave = SpeakToFile("Hello there. This sentence is a good deal longer than the first one.", "SAFT22kHz16BitMono");
            WaveInfo info = ReadWave(shortWave);
            // Average bytes per second is rate × channels × bytes per sample, so 22050 × 1 × 2 =
            // 44100.
            Assert.Equal((1, 22050, 16, 44100), (info.nChannels, info.nSamplesPerSec, info.wBitsPerSample, info.nAvgBytesPerSec));
            // The data length is expected to be the file size minus a 46-byte header.
            Assert.Equal(new FileInfo(shortWave).Length - 46, info.DataLength);
            Assert.InRange(info.GetDuration(), 0.3, 3);
            Assert.True(ReadWave(longWave).GetDuration() > 2 * info.GetDuration());

            WaveInfo high = ReadWave(SpeakToFile("Hello there.", "SAFT48kHz16BitMono"));
            Assert.Equal(48000, high.nSamplesPerSec);
            // The same text at 48 kHz must last within 0.1 s of the 22 kHz version, so sample rate
            // changes size but not timing.
            Assert.InRange(high.GetDuration(), info.GetDuration() - 0.1, info.GetDuration() + 0.1);
        }

        [Fact]
        public void SpeakEvents_HighlightEachWord()
        {
            var voice = new ClsVoice();
            var words = new List<(int, int)>();
            // The handler receives a start index and length per spoken word; for "Hello big world"
            // that is Hello at 0 (5), big at 6 (3), world at 10 (5).
            voice.VoiceHighLight += (pos, len) => words.Add((pos, len));
            voice.Speak("Hello big world", EnglishKey(voice), 0, TempFile(".wav"));
            Assert.Equal(new[] { (0, 5), (6, 3), (10, 5) }, words);
            // Speak blocks until done, so the status is already back to Ready here.
            Assert.Equal(ClsVoice.Status.Ready, voice.GetStatus());

            int british = voice.Voices().First(v => v.language == "English_United_Kingdom").key;
            string chosen = TempFile(".wav"), kept = TempFile(".wav");
            voice.Speak("Good day, how are you today?", british, 0, chosen);
            // With no voice given, the output is expected to be within 10% of the British file's
            // size, which relies on the previously chosen voice being kept.
            voice.Speak("Good day, how are you today?", filename: kept);
            Assert.InRange(new FileInfo(kept).Length, 0.9 * new FileInfo(chosen).Length, 1.1 * new FileInfo(chosen).Length);
            voice.Volumne = 0;
            voice.Speak("Good day", filename: kept);
            // With Volumne at 0, every byte after the 46-byte header must be zero.
            Assert.All(File.ReadAllBytes(kept).Skip(46), b => Assert.Equal(0, b));
        }

        [Fact]
        public void FormatsAndClamps()
        {
            var voice = new ClsVoice();
            string[] formats = voice.GetSupportFormats();
            Assert.Contains("SAFT22kHz16BitMono", formats);
            Assert.Contains("SAFT48kHz8BitStereo", formats);
            Assert.DoesNotContain("SAFTDefault", formats);
            voice.Rate = 25;
            voice.Volumne = -3;
            // Rate is clamped to −10..10 and Volumne to 0..100: 25 becomes 10 and −3 becomes 0.
            Assert.Equal((10, 0), (voice.Rate, voice.Volumne));
            voice.Rate = -25;
            voice.Volumne = 300;
            Assert.Equal((-10, 100), (voice.Rate, voice.Volumne));
        }

        /// <summary>
        /// Collects the finish flags and counts progress callbacks while the action runs; a finish
        /// flag of true marks a failed conversion, as the missing-source test shows.
        /// </summary>
        private static (List<bool>, int) Convert(Action<ClsAudio> convert)
        {
            var audio = new ClsAudio();
            var finished = new List<bool>();
            int progress = 0;
            audio.Mp3ConvertFinish += error => finished.Add(error);
            audio.Mp3ConvertProgress += (current, total) => progress++;
            convert(audio);
            return (finished, progress);
        }

        /// <summary>
        /// The artist is only whitespace, and the tests expect no performer tag to be written for
        /// it.
        /// </summary>
        private static readonly ClsAudio.Id3Info Tags = new ClsAudio.Id3Info { InfoTitle = "Chapter One", InfoYear = "2024", InfoArtist = "  ", InfoAlbum = "Book" };

        [Theory]
        [InlineData("SAFT22kHz16BitMono")]
        [InlineData("SAFT16kHz8BitStereo")]
        public void ConvertWavToMp3_WritesTaggedMpegAudio(string format)
        {
            string wav = SpeakToFile("Converting speech to an MP3 file.", format);
            string mp3 = TempFile(".mp3");
            var (finished, progress) = Convert(a => a.ConvertWavToMp3(wav, mp3, 64, Tags));
            Assert.Equal(new[] { false }, finished);
            Assert.True(progress > 0);
            using (var file = TagLib.File.Create(mp3))
            {
                Assert.Equal("Chapter One", file.Tag.Title);
                Assert.Equal(2024u, file.Tag.Year);
                Assert.Equal("Book", file.Tag.Album);
                // Blank artist text must yield an empty performer list, not a whitespace entry.
                Assert.Empty(file.Tag.Performers);
                Assert.Equal(TagLib.MediaTypes.Audio, file.Properties.MediaTypes);
                Assert.InRange(file.Properties.Duration.TotalSeconds, 0.5 * ReadWave(wav).GetDuration(), 2 * ReadWave(wav).GetDuration());
            }
        }

        [Theory]
        [InlineData("SAFT22kHz16BitMono")]
        [InlineData("SAFT16kHz8BitStereo")]
        [InlineData("SAFT22kHz8BitMono")]
        [InlineData("SAFT22kHz16BitStereo")]
        public void ConvertWavToOgg_WritesVorbisWithComments(string format)
        {
            string wav = SpeakToFile("Converting speech to an Ogg file.", format);
            string ogg = TempFile(".ogg");
            var (finished, progress) = Convert(a => a.ConvertWavToOgg(wav, ogg, 3f, Tags));
            Assert.Equal(new[] { false }, finished);
            Assert.True(progress > 0);
            using (var file = TagLib.File.Create(ogg))
            {
                Assert.Equal("Chapter One", file.Tag.Title);
                Assert.Equal("Book", file.Tag.Album);
                Assert.Empty(file.Tag.Performers);
                // The Ogg keeps the wave's channel count: 2 for any "Stereo" format, otherwise 1.
                Assert.Equal(format.Contains("Stereo") ? 2 : 1, file.Properties.AudioChannels);
                // Ogg duration must match the source wave to within 2 ms.
                Assert.InRange(file.Properties.Duration.TotalSeconds - ReadWave(wav).GetDuration(), -0.002, 0.002);
                Assert.InRange(file.Properties.Duration.TotalSeconds, 0.5 * ReadWave(wav).GetDuration(), 2 * ReadWave(wav).GetDuration());
            }
        }

        [Fact]
        public void Convert_ReadsPlainWaveHeaders_AndReportsAMissingSource()
        {
            string wav = TempFile(".wav");
            // UseShellExecute false starts the program directly, and WaitForExit ensures the wave
            // is complete before its header is read.
            Process.Start(new ProcessStartInfo("espeak-ng", "-w " + wav + " \"A plain wave file.\"") { UseShellExecute = false }).WaitForExit();
            // A wave from this external tool has a 44-byte header, unlike the 46 bytes of the
            // speech engine's files, and conversion must still read it.
            Assert.Equal(44, new FileInfo(wav).Length - ReadWave(wav).DataLengthBAK);
            string mp3 = TempFile(".mp3");
            Assert.Equal(new[] { false }, Convert(a => a.ConvertWavToMp3(wav, mp3, 32, new ClsAudio.Id3Info())).Item1);
            using (var file = TagLib.File.Create(mp3))
                Assert.True(file.Properties.Duration.TotalSeconds > 0.5);

            // A missing source raises exactly one finish event with true instead of throwing, for
            // both MP3 and Ogg.
            Assert.Equal(new[] { true }, Convert(a => a.ConvertWavToMp3("/nonexistent.wav", TempFile(".mp3"), 64, Tags)).Item1);
            Assert.Equal(new[] { true }, Convert(a => a.ConvertWavToOgg("/nonexistent.wav", TempFile(".ogg"), 3f, Tags)).Item1);
        }

        [Fact]
        public void CursorSentence_KeepsDecimalPointsAndAbbreviations()
        {
            string text = "Mr. Smith paid 3.50 dollars. Then he left!";
            long pos = 5;
            // Starting at index 5, the sentence must not split at "Mr." or inside "3.50"; it ends
            // at "dollars.", and pos moves to 28, the index just after that period.
            string sentence = StringUtils.GetCursorSentence(ref pos, text, new[] { "Mr." }, new[] { ".", "!" });
            Assert.Equal("Mr. Smith paid 3.50 dollars.", sentence);
            Assert.Equal(28, pos);
            // The second call starts at 28 and returns the next sentence without the leading
            // space.
            Assert.Equal("Then he left!", StringUtils.GetCursorSentence(ref pos, text, new[] { "Mr." }, new[] { ".", "!" }));
            // Index 12 falls inside "paid", which spans indices 10 to 13.
            Assert.Equal("paid", StringUtils.GetCursorWord(12, text, new[] { " " }));
        }
    }
}
