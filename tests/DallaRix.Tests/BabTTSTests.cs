/*
 * Drives the BabTTS wrapper through three independent tests, each with its own instance disposed
 * by a using block. The first checks voice metadata, the second edits a dictionary file and then
 * reloads it in a fresh instance to check what reached disk, and the third checks the error codes.
 * Files come from DictFile in the temp folder, and dictionary results are checked as BabTtsError
 * codes returned by each call or read back from LastError.
 */
using System;
using System.IO;
using System.Linq;
using BriteNia.BabTTSNet;
using Xunit;

namespace DallaRix.Tests
{
    public class BabTTSTests
    {
        /// <summary>
        /// The Guid in "N" form gives 32 hex digits with no hyphens, so each call writes its own
        /// file and no test reuses another's. With no lines it writes an empty file, which
        /// Dictionary_Errors loads as an empty dictionary.
        /// </summary>
        private static string DictFile(params string[] lines)
        {
            string path = Path.Combine(Path.GetTempPath(), "babdict-" + Guid.NewGuid().ToString("N") + ".dic");
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void Create_HasVoicesAndNamesItsVoice()
        {
            using (var tts = new BabTTS())
            {
                Assert.NotEmpty(tts.VoiceList);
                BABTTSINFO info = tts.InstanceInfo;
                Assert.Contains(info.Name, tts.VoiceList);
                Assert.False(string.IsNullOrEmpty(info.Language));
                Assert.Equal(BabTtsGender.BABTTS_GENDER_MALE, info.Gender);
                // Only the round trip of the semicolon-separated string is checked; a.dic and
                // b.dic are never created.
                tts.DictDefList = "a.dic;b.dic";
                Assert.Equal("a.dic;b.dic", tts.DictDefList);
            }
        }

        [Fact]
        public void Dictionary_LoadEditSaveReload()
        {
            string path = DictFile("#BABDICT\ten-us\t1.0\ttest words\t", "DallaRix\tdalarIks\t16");
            using (var tts = new BabTTS())
            {
                BabDictionaries dicts = tts.Dictionaries;
                BabDictionary dict = dicts.Load(path);
                Assert.Equal(1, dicts.Count);
                Assert.Equal(path, dict.Info.Filename);
                Assert.Equal(1u, dict.Info.dwNumEntries);
                Assert.Equal("en-us", dict.Info.Language);
                // IsModified is an int flag: 0 after Load, 1 after an edit, and back to 0 after
                // Save or SaveAll.
                Assert.Equal(0, dict.IsModified);

                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.AddWord("Anna", "ana", BabTtsWordType.BABTTS_WORDTYPE_PROPERNOUN));
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.AddWord("zebra", "zEbr@", BabTtsWordType.BABTTS_WORDTYPE_NOUN));
                Assert.Equal(1, dict.IsModified);
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.GetWordTrans("zebra", out string trans, out BabTtsWordType type));
                Assert.Equal(("zEbr@", BabTtsWordType.BABTTS_WORDTYPE_NOUN), (trans, type));
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.RemoveWord("Anna"));
                Assert.Equal(new[] { "DallaRix", "zebra" }, dict.Entries.Cast<string>());

                dict.Enabled = false;
                // Enabled toggles the BABTTS_DICT_ENABLED bit of Info.dwProperties; the masked
                // value is cast to int to compare it with 0.
                Assert.Equal(0, (int)(dict.Info.dwProperties & BabTtsDictProperties.BABTTS_DICT_ENABLED));
                dict.Enabled = true;
                Assert.NotEqual(0, (int)(dict.Info.dwProperties & BabTtsDictProperties.BABTTS_DICT_ENABLED));

                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.Save());
                Assert.Equal(0, dict.IsModified);
                string copy = path + ".copy";
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.Save(copy));
                // After Save(copy), this edit and SaveAll reach only the copy: on reload the
                // original lacks yak and the copy has it. Save with a name therefore moves the
                // dictionary onto that file.
                dict.AddWord("yak", "jak", BabTtsWordType.BABTTS_WORDTYPE_NOUN);
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dicts.SaveAll());
                Assert.Equal(0, dict.IsModified);

                // Unloading everything here leaves the second instance to read both files from
                // disk alone.
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dicts.UnloadAll());
                Assert.Equal(0, dicts.Count);
            }
            using (var tts = new BabTTS())
            {
                BabDictionary original = tts.Dictionaries.Load(path);
                BabDictionary copy = tts.Dictionaries.Load(path + ".copy");
                Assert.Equal(new[] { "DallaRix", "zebra" }, original.Entries.Cast<string>());
                // yak was added last but is listed between DallaRix and zebra, so the expectation
                // relies on Entries coming back sorted.
                Assert.Equal(new[] { "DallaRix", "yak", "zebra" }, copy.Entries.Cast<string>());
                Assert.Equal("test words", copy.Info.Description);
                Assert.Equal(2, tts.Dictionaries.Cast<BabDictionary>().Count());
                // Unload drops only this dictionary, so Count goes from 2 to 1. The two Dispose
                // calls after it pass only if neither throws.
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, original.Unload());
                Assert.Equal(1, tts.Dictionaries.Count);
                original.Dispose();
                original.Dispose();
            }
        }

        [Fact]
        public void Dictionary_Errors()
        {
            using (var tts = new BabTTS())
            {
                // A missing file gives null rather than an exception; the cause is read from the
                // instance's LastError.
                Assert.Null(tts.Dictionaries.Load("/nonexistent/none.dic"));
                Assert.Equal(BabTtsError.E_BABTTS_DICT_OPEN, tts.LastError);

                // No null check is made: a failed load would throw a NullReferenceException on the
                // next line and fail the test.
                BabDictionary dict = tts.Dictionaries.Load(DictFile());
                Assert.Equal(BabTtsError.E_BABTTS_DICT_NOENTRY, dict.GetWordTrans("absent", out string trans, out BabTtsWordType type));
                Assert.Equal(BabTtsError.E_BABTTS_DICT_NOENTRY, dict.RemoveWord("absent"));
                // The dictionary keeps its own LastError, set by the last failing call, apart from
                // tts.LastError.
                Assert.Equal(BabTtsError.E_BABTTS_DICT_NOENTRY, dict.LastError);

                // An empty old password is accepted while none is set. Afterwards a wrong old
                // password is refused and the one just set is accepted.
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.SetPassword("", "secret"));
                Assert.NotEqual(0, (int)(dict.Info.dwProperties & BabTtsDictProperties.BABTTS_DICT_PASSWORD));
                Assert.NotEqual(BabTtsError.E_BABTTS_NOERROR, dict.SetPassword("wrong", "other"));
                Assert.Equal(BabTtsError.E_BABTTS_NOERROR, dict.SetPassword("secret", "other"));

                // One dictionary is already loaded, so with a Max of 4 this loop loads 3 more.
                while (tts.Dictionaries.Count < tts.Dictionaries.Max)
                    Assert.NotNull(tts.Dictionaries.Load(DictFile()));
                Assert.Null(tts.Dictionaries.Load(DictFile()));
                Assert.NotEqual(BabTtsError.E_BABTTS_NOERROR, tts.LastError);
                Assert.Equal(tts.Dictionaries.Max, tts.Dictionaries.Count);
            }
        }
    }
}
