/*
 * Exercises the model layer against its real files and folders: the folder helpers, the hot-key
 * message hook, the managers for OCR books, word replacements, URL history, voices and settings,
 * and two string helpers. Each persistence test changes data through one manager, releases that
 * manager's file with CloseFile, and then builds a fresh manager to read the stored state back.
 * The write must therefore finish before the second instance loads. All tests share those files
 * and several singletons, so test runs in parallel are turned off for the whole assembly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ClassHotKey;
using ClassLibrarySP;
using ClassLibraryString;
using DallaRixModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DallaRix.Tests
{
    public class ModelTests
    {
        /// <summary>
        /// Writes a file named name into one shared temp folder, holding its own name as text, and
        /// returns the full path. A second call with the same name overwrites the file, so tests
        /// can reuse names such as a.png.
        /// </summary>
        private static string MakeImage(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "dallarix-img");
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, name);
            return path;
        }

        // The managers keep their file open until the program ends; this ends it for one of them.
        private static void CloseFile(object manager)
        {
            ((Stream)manager.GetType().GetField("fileStream", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager)).Close();
        }

        [Fact]
        public void Directories_AreCreatedUnderTheBaseFolder()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Removing the voice folder first means voiceDirectory() is seen to create the folder
            // rather than merely find it.
            if (Directory.Exists(root + "voice"))
                Directory.Delete(root + "voice", true);
            // Each helper must return the base folder plus the plain folder name. BaseDirectory
            // ends with a separator, so root + "book" is a child path.
            foreach (var pair in new[] { ("book", NrFilePathManager.bookDirectory()), ("ocr", NrFilePathManager.ocrDirectory()),
                ("image", NrFilePathManager.imageDirectory()), ("voice", NrFilePathManager.voiceDirectory()), ("library", NrFilePathManager.libraryDirectory()) })
            {
                Assert.Equal(root + pair.Item1, pair.Item2);
                Assert.True(Directory.Exists(pair.Item2));
            }
        }

        [Fact]
        public void HotKey_RaisesOnlyForWmHotkey()
        {
            var received = new List<IntPtr>();
            clsHK hk = clsHK.SharedInstance();
            // The delegate is kept in a variable so the same instance can be removed again. clsHK
            // is shared, so a handler left attached would see messages sent by other tests.
            clsHK.MSGHooK handler = w => received.Add(w);
            hk.sendmsghook += handler;
            bool handled = false;
            // 0x0312 is WM_HOTKEY, so its wParam 7 must reach the handler.
            hk.WndProc(IntPtr.Zero, 0x0312, (IntPtr)7, IntPtr.Zero, ref handled);
            // 0x0100 is WM_KEYDOWN and must be ignored, leaving received holding only 7.
            hk.WndProc(IntPtr.Zero, 0x0100, (IntPtr)8, IntPtr.Zero, ref handled);
            hk.sendmsghook -= handler;
            Assert.Equal(new[] { (IntPtr)7 }, received);
        }

        [Fact]
        public void OcrBook_CreateAddDeleteSwapRenameRemove_IsPersisted()
        {
            var manager = new OcrManager();
            // load() reads the stored book list before any change, so the new book is added to it
            // rather than replacing it.
            manager.load();
            // A Guid suffix keeps each run's book and folder names from colliding with those left
            // by earlier runs.
            string name = "book" + Guid.NewGuid().ToString("N");
            Ocr ocr = manager.createOcrWithImagePaths(name, new List<string> { MakeImage("a.png"), MakeImage("b.png") });
            // Images are numbered from 1 in the order their paths were given.
            Assert.Equal(new[] { 1, 2 }, ocr.Images.Select(i => i.Index));
            Assert.True(File.Exists(ocr.Images[1].Path));

            OcrImage c = manager.addImageToOcr(MakeImage("c.png"), ocr);
            Assert.Equal(3, c.Index);
            // Deleting the first image renumbers the rest, so b and c move from 2 and 3 to 1 and
            // 2.
            manager.deleteImage(ocr.Images[0], ocr);
            Assert.Equal(new[] { 1, 2 }, ocr.Images.Select(i => i.Index));

            // The swap exchanges the two entries' positions while the indices stay 1 and 2 in list
            // order, giving c then b.
            manager.switchTwoImages(ocr.Images[0], ocr.Images[1], ocr);
            Assert.Equal(new[] { "c.png", "b.png" }, ocr.Images.Select(i => Path.GetFileName(i.Path)));
            Assert.Equal(new[] { 1, 2 }, ocr.Images.Select(i => i.Index));

            // A second book named name + "x" makes the next rename collide with an existing name.
            string other = manager.createOcrWithImagePaths(name + "x", new List<string> { MakeImage("d.png") }).FolderPath;
            // The rename to a name already in use is refused, so the folder still ends with the
            // original name.
            manager.renameOcr(name + "x", ocr);
            Assert.EndsWith(name, ocr.FolderPath);
            // A free name renames the folder, and the first image path must still point to an
            // existing file afterwards.
            manager.renameOcr(name + "y", ocr);
            Assert.EndsWith(name + "y", ocr.FolderPath);
            Assert.True(File.Exists(ocr.Images[0].Path));

            // The first manager's file must be closed before the reader can load the same file.
            CloseFile(manager);
            var reader = new OcrManager();
            reader.load();
            // The book is found again by its folder path, and its order and indices must have
            // survived the reload.
            Ocr saved = reader.OcrList.Single(o => o.FolderPath == ocr.FolderPath);
            Assert.Equal(new[] { "c.png", "b.png" }, saved.Images.Select(i => Path.GetFileName(i.Path)));
            Assert.Equal(new[] { 1, 2 }, saved.Images.Select(i => i.Index));

            // removeOcr deletes only this book's folder. The other book's folder is left in place.
            reader.removeOcr(saved);
            Assert.False(Directory.Exists(ocr.FolderPath));
            Assert.True(Directory.Exists(other));
            CloseFile(reader);
        }

        [Fact]
        public void PEditor_AddUpdateDeleteReplace_IsPersisted()
        {
            var manager = new PEManager();
            // Every existing pair is deleted first. ToList takes a copy so that deleting does not
            // change the list being enumerated.
            manager.PeList.ToList().ForEach(manager.deletePEditor);
            PEditor dr = manager.addPEditor("Dr", "Doctor");
            // Source words compare ignoring case, so "DR" counts as a duplicate of "Dr" and the
            // add returns null.
            Assert.Null(manager.addPEditor("DR", "other"));
            manager.addPEditor("st", "street");
            CloseFile(manager);
            manager = new PEManager();
            // A fresh manager replaces whole words only, ignoring case. "Dr" and "dr" become
            // Doctor, "st" before a comma becomes street, and "Drive" is left alone.
            Assert.Equal("Doctor Who lives on Baker street, Drive on. Doctor", manager.replacePEditorWord("Dr Who lives on Baker st, Drive on. dr"));

            // After the clearing above and the reload, the first entry is the Dr pair.
            dr = manager.PeList[0];
            // updtePEditor overwrites both words of that entry, so the old Dr rule no longer
            // applies.
            manager.updtePEditor("Mr", "Mister", dr);
            Assert.Equal("Mister Smith", manager.replacePEditorWord("Mr Smith"));
            manager.addPEditor("New York City", "NYC");
            manager.addPEditor("York", "Yorkshire");
            // The phrase "New York City" is replaced as a whole, and its inner "York" is not
            // replaced again. Otherwise the result would contain "Yorkshire" inside the NYC part.
            Assert.Equal("Mister Smith left NYC for Yorkshire.", manager.replacePEditorWord("Mr Smith left New York City for York."));
            manager.deletePEditor(dr);
            CloseFile(manager);
            manager = new PEManager();
            // After reload the pairs keep their insertion order, without the deleted Mr entry.
            Assert.Equal(new[] { "st", "New York City", "York" }, manager.PeList.Select(p => p.SourceWord));
            CloseFile(manager);
        }

        [Fact]
        public void UrlHistory_AddWithoutDuplicatesAndClear_IsPersisted()
        {
            var manager = new UrlHistoryManager();
            manager.clearUrlHistory();
            manager.addUrlToHistory("http://a.example/");
            // The second identical add is ignored. A fresh instance reads the list while the first
            // is still alive, so each add is stored at once.
            manager.addUrlToHistory("http://a.example/");
            manager.addUrlToHistory("http://b.example/");
            Assert.Equal(new[] { "http://a.example/", "http://b.example/" }, new UrlHistoryManager().UrlList);
            manager.clearUrlHistory();
            Assert.Empty(new UrlHistoryManager().UrlList);
        }

        [Fact]
        public void VoiceList_AddRefusesDuplicateNameAndDelete_IsPersisted()
        {
            var manager = new VoiceListManager();
            manager.VoiceList.ToList().ForEach(manager.deleteVoice);
            Voice ryan = manager.addVoice("Ryan", "en-US", "Male", "ryan.cfg", "http://v.example/ryan");
            // Voice names compare ignoring case, so "RYAN" is refused and null comes back.
            Assert.Null(manager.addVoice("RYAN", "en-GB", "Male", "", ""));
            manager.addVoice("Anna", "de-DE", "Female", "anna.cfg", "");
            manager.deleteVoice(ryan);
            CloseFile(manager);
            manager = new VoiceListManager();
            Voice anna = manager.VoiceList.Single();
            CloseFile(manager);
            // The fields of the surviving voice are read back after reload. Only name, language,
            // sex and config path are compared.
            Assert.Equal(("Anna", "de-DE", "Female", "anna.cfg"), (anna.VoiceName, anna.Language, anna.Sex, anna.ConfigPath));
        }

        [Fact]
        public void Settings_DefaultIsWrittenAndSetValuesAreReadBack()
        {
            // Deleting the settings file makes the constructor write the defaults, which include
            // this audio format.
            File.Delete(NaSettings.filePath);
            var settings = new NaSettings();
            Assert.Equal("SAFT48kHz16BitMono", settings.AudioFormat);
            Assert.Contains("SAFT48kHz16BitMono", File.ReadAllText(NaSettings.filePath));
            settings.Speed = "3";
            settings.IsOnline = true;
            settings.SetEverything("Custom", "x");
            settings.FontBold = settings.FontItalic = settings.FontStrikethru = settings.FontUnderline = true;
            // Each setter is stored as soon as it runs, because a new instance reads the values
            // back with no explicit save.
            var again = new NaSettings();
            Assert.Equal((true, true, true, true), (again.FontBold, again.FontItalic, again.FontStrikethru, again.FontUnderline));
            Assert.Equal("3", again.Speed);
            Assert.True(again.IsOnline);
            Assert.Equal("x", again.GetEverything("Custom", "d"));
            // A missing key yields the caller's default.
            Assert.Equal("d", again.GetEverything("Other", "d"));
            // Reading with a default does not store it, so a later instance still returns the new
            // default "e" rather than "d".
            Assert.Equal("d", new NaSettings().GetEverything("Other", "e"));
        }

        [Fact]
        public void ContentAssist_FiltersByPrefixIgnoringCase()
        {
            clsSP.ContentAssistSource = new List<string> { "Hello", "help", "world" };
            // Matching is by prefix, ignoring case, and keeps the source order: "HEL" keeps Hello
            // and help and drops world.
            Assert.Equal(new[] { "Hello", "help" }, clsSP.FilterAssistBoxItemsSource("HEL"));
        }

        [Fact]
        public void NormalizeStr_TurnsEmDashIntoSpace()
        {
            // An em dash between two words becomes a single space.
            Assert.Equal("a b", ClsString.SharedInstance().getNormalizeStr("a—b"));
        }
    }
}
