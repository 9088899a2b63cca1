/*
 * Drives the audio output dialogs end to end on a running WinForms message loop. Host sets up a
 * ClsOutput with a fresh save folder and records its close and completion events. TranStr opens
 * either the save-path dialog or, for a long text, the split dialog. Run and SaveAndConvert then
 * answer the open forms, as a user would, until none remain. The other tests call the ModDisplay
 * text helpers, the image cache, a textured button and the path helpers directly. Several of these
 * helpers read ModGlobal statics, so tests set g_strFolderPath or g_pepath before calling them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NVROutput4;
using Xunit;

namespace DallaRix.Tests
{
    public class OutputDialogTests
    {
        /// <summary>
        /// Root is five folders above the test output folder. The conversion test puts its stubs
        /// folder on PATH.
        /// </summary>
        private static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

        private class Host
        {
            public readonly ClsOutput Output = new ClsOutput();
            /// <summary>
            /// The folder ends with a separator because tests build paths by plain concatenation,
            /// such as Folder + "book.mp3".
            /// </summary>
            public readonly string Folder = Path.Combine(Path.GetTempPath(), "dallarix-out-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            public object[] Closed;
            public bool Complete;

            public Host()
            {
                Directory.CreateDirectory(Folder);
                Output.SetBackImagePath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images") + Path.DirectorySeparatorChar);
                Output.SetSavePath(Folder);
                // "book" is the name the save dialog proposes, giving Folder + "book.mp3" as its
                // default path.
                Output.setOriFileName("book");
                Output.SetVoice(0);
                Output.SetRate(0);
                Output.SetFormat("SAFT22kHz16BitMono");
                Output.SetMp3Ogg(4);
                // Only format, mp3Ogg and savePath are kept, so the tests can compare them with
                // the values set above.
                Output.ConvertFormClosed += (format, mp3Ogg, simControl, optionControl, savePath) => Closed = new object[] { format, mp3Ogg, savePath };
                Output.ConvertComplete += () => Complete = true;
            }
        }

        private static T Open<T>() where T : Form
        {
            // SingleOrDefault gives null when no such form is open and throws if two are open.
            return Application.OpenForms.OfType<T>().SingleOrDefault();
        }

        // Runs the message loop as the host does (Application.Run) until no form is open. Each tick hands the newest
        // form to answer, as a user would, through the form's own queue so that a message box gets answered too.
        private static void Run(Action<Form> answer, int seconds)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            // A WinForms timer ticks on the UI thread every 50 ms, between the messages the loop
            // handles.
            var timer = new Timer { Interval = 50, Enabled = true };
            timer.Tick += (sender, e) =>
            {
                // A listed form without a window (one whose window is being destroyed) takes no answer and counts as closed.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.IsHandleCreated);
                // The loop stops when no form with a window is left or when time runs out.
                if (form == null || DateTime.Now > deadline)
                {
                    timer.Dispose();
                    Application.ExitThread();
                }
                else
                    form.BeginInvoke(new MethodInvoker(() => answer(form)));
            };
            // With no main form, Application.Run keeps going until the tick calls ExitThread.
            Application.Run();
            // The loop must have ended because the forms closed, not because the deadline passed.
            Assert.True(DateTime.Now <= deadline);
        }

        // Clicks OK on the save dialog with path, then hands FrmCopy to done. A message box is read and closed, then any
        // form still open after it; returns the box's text, or null.
        private static string SaveAndConvert(Host host, string path, Action<FrmCopy> done)
        {
            FrmSavePath save = Open<FrmSavePath>();
            Assert.NotNull(save);
            // SetMp3Ogg(4) in Host must show up as quality index 4, next to the default path.
            Assert.Equal(host.Folder + "book.mp3", save.TxtPath.Text);
            save.TxtPath.Text = path;
            Assert.Equal(4, save.CboQuality.SelectedIndex);
            string message = null;
            // Each tick answers the newest form. It clicks OK on the save dialog, hands the copy
            // form to done, and reads a message box's text from its private msgbox_text field.
            Run(form =>
            {
                if (form == save)
                    save.OkBtn.PerformClick();
                else if (form is FrmCopy copy)
                    done(copy);
                else if (form.GetType().Name == "MessageBoxForm")
                {
                    message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    form.Close();
                }
                else if (message != null)
                    form.Close();
            }, 120);
            // The 120-second limit leaves time for speech and conversion to finish.
            return message;
        }

        /// <summary>
        /// The mp3, ogg and wav cases must convert. An empty path must be refused. The last case
        /// turns the mp3 target into an existing folder so the conversion fails.
        /// </summary>
        [Theory]
        [InlineData(".mp3")]
        [InlineData(".ogg")]
        [InlineData(".wav")]
        [InlineData("")]
        [InlineData(".mp3", true)]
        public void TranStr_SavesAndConvertsAShortText(string ext, bool targetIsAFolder = false)
        {
            var host = new Host();
            // Three repeats of the sentence stay short enough for the save dialog to open
            // directly, without a split.
            host.Output.TranStr(string.Concat(Enumerable.Repeat("Dr. Smith reads this short text. It is converted to audio. ", 3)));
            string path = ext == "" ? "" : host.Folder + "speech" + ext;
            if (targetIsAFolder)
                Directory.CreateDirectory(path);
            // The stubs folder is put first on PATH, using ':' as the path-list separator, so
            // programs there are found before any others.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            string message = SaveAndConvert(host, path, copy => copy.NaIconButton1.PerformClick());
            if (ext == "")
            {
                // An empty path is rejected with this message, and nothing is written to the
                // folder.
                Assert.Equal("The file path is not valid.", message);
                Assert.Empty(Directory.GetFiles(host.Folder));
                return;
            }
            if (targetIsAFolder)
            {
                // When the target is a folder, the intermediate speech.wav is still written but
                // the final step reports this message.
                Assert.Equal("The audio file could not be converted.", message);
                Assert.True(File.Exists(host.Folder + "speech.wav"));
                return;
            }

            Assert.Null(message);
            Assert.True(File.Exists(path));
            // More than 1000 bytes shows the file holds real audio, not just a header.
            Assert.True(new FileInfo(path).Length > 1000);
            Assert.Equal(new object[] { "SAFT22kHz16BitMono", 4, host.Folder }, host.Closed);
            Assert.True(host.Complete);
            // The intermediate speech.wav is kept only when wav itself was requested.
            Assert.Equal(ext == ".wav", File.Exists(host.Folder + "speech.wav"));
            if (ext == ".mp3")
            {
                // After an mp3 conversion at quality index 4, the global g_nMp3Ogg holds 64.
                Assert.Equal(64, ModGlobal.g_nMp3Ogg);
                using (var file = TagLib.File.Create(path))
                    Assert.True(file.Properties.Duration.TotalSeconds > 1);
            }
        }

        [Fact]
        public void TranStr_SplitsALongTextAtSentenceEnds()
        {
            var host = new Host();
            // Each sentence is 33 characters, so 3100 repeats give 102,300 characters. That is
            // long enough for TranStr to open the split dialog instead of the save dialog.
            string text = string.Concat(Enumerable.Repeat("Mr. Fox jumps over the lazy dog. ", 3100));
            host.Output.TranStr(text);
            FrmSplit split = Open<FrmSplit>();
            Assert.NotNull(split);
            Assert.Null(Open<FrmSavePath>());
            Assert.Equal(2, split.NumParts.Value);
            split.OkBtn.PerformClick();

            Assert.Equal(2, ModGlobal.g_nSplitNum);
            // The parts joined together give back the text, apart from trailing whitespace.
            Assert.Equal(text.TrimEnd(), string.Concat(ModGlobal.g_strSplitText).TrimEnd());
            // g_nStartPos holds each part's start offset: 0, then the length of the first part.
            Assert.Equal(new[] { 0, ModGlobal.g_strSplitText[0].Length }, ModGlobal.g_nStartPos);
            Assert.EndsWith("dog.", ModGlobal.g_strSplitText[0]);
            // The cut falls at a sentence end within 50 characters of the middle, 51,150. Sentence
            // ends come every 33 characters, so one always lies in that range.
            Assert.InRange(ModGlobal.g_strSplitText[0].Length, text.Length / 2 - 50, text.Length / 2 + 50);

            SaveAndConvert(host, host.Folder + "long.wav", copy => copy.closebtn.PerformClick());
            // Each part is saved under the chosen name with its index in brackets.
            Assert.True(File.Exists(host.Folder + "long[0].wav"));
            Assert.True(File.Exists(host.Folder + "long[1].wav"));
        }
    
        [Fact]
        public void InitReading_ReplacesWholeWordsFromPEXml()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dallarix-pe-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(folder);
            // PE.xml holds the word pairs, with f as the source word and r as its replacement.
            File.WriteAllText(folder + "PE.xml", "<PE><w><f>Dr.</f><r>Doctor</r></w><w><f>st</f><r>street</r></w></PE>");
            ModGlobal.g_pepath = folder;
            // "Dr." is replaced at both ends and "st" before a comma is replaced, but the "st"
            // inside "first" is left alone.
            Assert.Equal("Doctor Smith lives on Baker street, first house. Doctor", ModDisplay.InitReading("Dr. Smith lives on Baker st, first house. Dr."));
            Assert.Equal("No pairs here.", ModDisplay.InitReading("No pairs here."));

            // A word counts as finished only when no letter touches it on either side. "first"
            // fails because of the letters before it, and "stop" because of the letters after it.
            Assert.True(ModDisplay.IsAbbWordFinish("a Dr. b", "Dr.", 3));
            Assert.True(ModDisplay.IsAbbWordFinish("st", "st", 1));
            Assert.False(ModDisplay.IsAbbWordFinish("first", "st", 4));
            Assert.False(ModDisplay.IsAbbWordFinish("stop", "st", 1));

            ModGlobal.g_strFolderPath = ModGlobal.GetForder(typeof(ClsOutput).Assembly.Location);
            ModDisplay.GetReplaceStr("   ");
            // A text of spaces alone leaves ReplacedStrArray null.
            Assert.Null(ModDisplay.ReplacedStrArray);
        }

        [Fact]
        public void GetEndPos_SkipsAbbreviations()
        {
            ModGlobal.g_strFolderPath = ModGlobal.GetForder(typeof(ClsOutput).Assembly.Location);
            // From 0, the period in "Mr." is skipped and the end is 13, just after the period of
            // "runs.".
            Assert.Equal(13, ModDisplay.GetEndPos("Mr. Fox runs. Then", 0));
            // From 14 no further sentence end follows, so the result is 0.
            Assert.Equal(0, ModDisplay.GetEndPos("Mr. Fox runs. Then", 14));
            // A start of 30 lies beyond the 18-character text, and the result is the text length.
            Assert.Equal(18, ModDisplay.GetEndPos("Mr. Fox runs. Then", 30));
        }

        [Fact]
        public void Cache_LoadsImmediatelyAndOnIdle()
        {
            string images = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "images");
            string later = Path.Combine(Path.GetTempPath(), "dallarix-" + Guid.NewGuid().ToString("N") + ".png");
            File.Copy(Path.Combine(images, "co_bg1.png"), later);
            var cache = new ClsCache();
            cache.PreLoad(Path.Combine(images, "close_on.png"), ClsCache.LoadTypes.Image, ClsCache.LoadModes.Immediate);
            cache.PreLoad(later, ClsCache.LoadTypes.Image, ClsCache.LoadModes.Idle);
            cache.SetObjLoadCallback((path, type) => type + ":" + path);
            cache.PreLoad("key", ClsCache.LoadTypes.Obj, ClsCache.LoadModes.Idle, "text");
            cache.PreLoad(Path.Combine(images, "close_up.png"), ClsCache.LoadTypes.Image, ClsCache.LoadModes.Idle);
            // An item still waiting for idle is loaded at once when it is acquired. 30 is the
            // expected pixel width of that image.
            Assert.Equal(30, cache.AcquireImage(Path.Combine(images, "close_up.png")).Width);
            Application.RaiseIdle(EventArgs.Empty);
            File.Delete(later);
            // The file was deleted after the idle event, so a width of 419 proves the cache loaded
            // it at idle and kept it in memory.
            Assert.Equal(419, cache.AcquireImage(later).Width);
            Assert.Equal(30, cache.AcquireImage(Path.Combine(images, "close_on.png")).Width);
            // The object comes from the callback, which joined the type "text" and the key.
            Assert.Equal("text:key", cache.AcquireObj("key", "other"));
            Assert.Null(cache.AcquireImage(later + ".missing"));
            cache.RemoveItem(later);
            // After RemoveItem the entry is gone, and with its file deleted nothing can be loaded
            // again.
            Assert.Null(cache.AcquireImage(later));
        }

        [Fact]
        public void TexturedButton_NotifyAndSelectedExcludeEachOther()
        {
            var button = new NaTexturedButton();
            button.IsNotify = true;
            Assert.Equal(NaTexturedButton.Flags.Notify, button.CurrentsFlag);
            button.IsSelected = true;
            // Selecting clears the Notify flag, so the two states cannot be set at the same time.
            Assert.Equal((NaTexturedButton.Flags.Selected, false), (button.CurrentsFlag, button.IsNotify));
            button.IsSelected = false;
            // Unselecting returns to Normal, not to the earlier Notify state.
            Assert.Equal(NaTexturedButton.Flags.Normal, button.CurrentsFlag);
        }

        [Fact]
        public void Paths_FromEnvironmentRegistryAndTemp()
        {
            var paths = new ClsPath();
            Environment.SetEnvironmentVariable("NR12_HOME", @"/opt\nr12");
            // Backslashes in NR12_HOME become slashes, and AppPath appends a relative path after
            // normalising it the same way.
            Assert.Equal("/opt/nr12", paths.AppPath());
            Assert.Equal("/opt/nr12/voices/a.xml", paths.AppPath(@"\voices\a.xml"));
            Environment.SetEnvironmentVariable("NR12_HOME", null);

            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Dallarix11", false);
            // With the registry key removed, ConfigPath falls back to a folder ending in
            // Naturalsoft/Settings.
            Assert.EndsWith("/Naturalsoft/Settings", paths.ConfigPath());
            paths.SetpathbyReg("/srv/settings");
            Assert.Equal("/srv/settings/a.xml", paths.ConfigPath("a.xml"));
            // A second SetpathbyReg overwrites the first value.
            paths.SetpathbyReg("/srv/other");
            Assert.Equal("/srv/other/a.xml", paths.ConfigPath("a.xml"));
            // The key is removed again so later runs start from the fallback.
            Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Dallarix11", false);

            Assert.Equal(Path.GetTempPath() + "x.wav", paths.TempPath("x.wav"));
            // GetForder drops the file name and returns the folder without a trailing separator.
            Assert.Equal("/a/b", ModGlobal.GetForder("/a/b/c.txt"));
        }
    }
}
