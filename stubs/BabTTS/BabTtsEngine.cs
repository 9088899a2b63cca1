// Stand-in for the native BabTTS engine library that BriteNia.BabTTSNet wraps (it can't be had here).
// An instance speaks with a voice of this machine's TTS (espeak-ng); dictionaries are plain text files:
// an optional header "#BABDICT<TAB>language<TAB>version<TAB>description<TAB>password", then one entry a line,
// "word<TAB>transcription<TAB>word type". Handles are GC handles of the objects below; results are BabTtsError codes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using EspeakNg;

namespace BriteNia.BabTTSNet.Engine
{
    internal class EngineDictionary
    {
        public string Filename;
        public string Language = "";
        public string Version = "";
        public string Description = "";
        public string Password = "";
        public bool Enabled = true;
        public bool Modified;
        public uint Revision;
        public int Created;
        public int ModifiedTime;
        public SortedDictionary<string, KeyValuePair<string, BabTtsWordType>> Entries = new SortedDictionary<string, KeyValuePair<string, BabTtsWordType>>(StringComparer.Ordinal);
        public IntPtr Handle;
    }

    internal class EngineInstance
    {
        public EspeakVoice Voice;
        public string DefList = "";
        public List<EngineDictionary> Dictionaries = new List<EngineDictionary>();
    }

    internal static class BabTtsEngine
    {
        public const int MaxDictionaries = 8;
        private const string Header = "#BABDICT";

        private static T Get<T>(IntPtr handle)
        {
            return (T)GCHandle.FromIntPtr(handle).Target;
        }

        private static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static string[] EnumVoices()
        {
            return EspeakVoices.List().Select(v => v.Name).ToArray();
        }

        // IntPtr.Zero when the machine's TTS has no voice.
        public static IntPtr Create()
        {
            List<EspeakVoice> voices;
            try
            {
                voices = EspeakVoices.List();
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return IntPtr.Zero;
            }
            if (voices.Count == 0)
                return IntPtr.Zero;
            EngineInstance instance = new EngineInstance();
            instance.Voice = voices[0];
            return GCHandle.ToIntPtr(GCHandle.Alloc(instance));
        }

        public static void Close(IntPtr tts)
        {
            DictUnloadAll(tts);
            GCHandle.FromIntPtr(tts).Free();
        }

        public static BabTtsError GetInstanceInfo(IntPtr tts, BABTTSINFO info)
        {
            EspeakVoice voice = Get<EngineInstance>(tts).Voice;
            info.Name = voice.Name;
            info.Speaker = voice.Name;
            info.Language = voice.Language;
            info.Version = "espeak-ng";
            info.Freq = BabTtsSamplingRate.BABTTS_SAMP_22KHZ;
            info.Type = BabTtsType.BABTTS_TYPE_GLOBAL;
            info.Synth = BabTtsSynth.BABTTS_SYNTH_BABIL;
            info.Gender = voice.Gender == "Female" ? BabTtsGender.BABTTS_GENDER_FEMALE : BabTtsGender.BABTTS_GENDER_MALE;
            info.Age = BabTtsAge.BABTTS_ADULT;
            info.Dialect = voice.Language;
            info.Style = "";
            info.dwCodePage = 65001;
            info.dwSpeed = 100;
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static string DictGetDefList(IntPtr tts)
        {
            return Get<EngineInstance>(tts).DefList;
        }

        public static BabTtsError DictSetDefList(IntPtr tts, string list)
        {
            Get<EngineInstance>(tts).DefList = list ?? "";
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static int DictGetNumLoaded(IntPtr tts)
        {
            return Get<EngineInstance>(tts).Dictionaries.Count;
        }

        public static BabTtsError DictLoad(IntPtr tts, string filename, out uint index)
        {
            index = 0;
            EngineInstance instance = Get<EngineInstance>(tts);
            if (instance.Dictionaries.Count >= MaxDictionaries)
                return BabTtsError.E_BABTTS_NOMEM;
            EngineDictionary dict = new EngineDictionary();
            dict.Filename = filename;
            string[] lines;
            try
            {
                lines = File.ReadAllLines(filename);
                dict.Created = dict.ModifiedTime = (int)new DateTimeOffset(File.GetLastWriteTimeUtc(filename)).ToUnixTimeSeconds();
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return BabTtsError.E_BABTTS_DICT_OPEN;
            }
            foreach (string line in lines)
            {
                string[] fields = line.Split('\t');
                if (fields[0] == Header)
                {
                    dict.Language = fields.Length > 1 ? fields[1] : "";
                    dict.Version = fields.Length > 2 ? fields[2] : "";
                    dict.Description = fields.Length > 3 ? fields[3] : "";
                    dict.Password = fields.Length > 4 ? fields[4] : "";
                }
                else if (fields.Length >= 3)
                    dict.Entries[fields[0]] = new KeyValuePair<string, BabTtsWordType>(fields[1], (BabTtsWordType)int.Parse(fields[2]));
                else if (line.Trim().Length > 0)
                    return BabTtsError.E_BABTTS_DICT_READ;
            }
            dict.Handle = GCHandle.ToIntPtr(GCHandle.Alloc(dict));
            instance.Dictionaries.Add(dict);
            index = (uint)instance.Dictionaries.Count;
            return BabTtsError.E_BABTTS_NOERROR;
        }

        // index is 1-based; IntPtr.Zero when there is no such dictionary.
        public static IntPtr DictGetHandle(IntPtr tts, uint index)
        {
            List<EngineDictionary> dicts = Get<EngineInstance>(tts).Dictionaries;
            return index >= 1 && index <= dicts.Count ? dicts[(int)index - 1].Handle : IntPtr.Zero;
        }

        public static BabTtsError DictUnload(IntPtr tts, IntPtr dict)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            Get<EngineInstance>(tts).Dictionaries.Remove(d);
            GCHandle.FromIntPtr(dict).Free();
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static BabTtsError DictUnloadAll(IntPtr tts)
        {
            foreach (EngineDictionary d in Get<EngineInstance>(tts).Dictionaries.ToArray())
                DictUnload(tts, d.Handle);
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static BabTtsError DictSaveAll(IntPtr tts)
        {
            foreach (EngineDictionary d in Get<EngineInstance>(tts).Dictionaries)
            {
                BabTtsError error = DictSave(d.Handle, d.Filename);
                if (error != BabTtsError.E_BABTTS_NOERROR)
                    return error;
            }
            return BabTtsError.E_BABTTS_NOERROR;
        }

        // Without a file name the dictionary is saved to its own file.
        public static BabTtsError DictSave(IntPtr dict, string filename = null)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            filename = filename ?? d.Filename;
            List<string> lines = new List<string>();
            lines.Add(string.Join("\t", Header, d.Language, d.Version, d.Description, d.Password));
            foreach (KeyValuePair<string, KeyValuePair<string, BabTtsWordType>> entry in d.Entries)
                lines.Add(entry.Key + "\t" + entry.Value.Key + "\t" + (int)entry.Value.Value);
            try
            {
                File.WriteAllLines(filename, lines);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                return BabTtsError.E_BABTTS_DICT_WRITE;
            }
            d.Filename = filename;
            d.Modified = false;
            return BabTtsError.E_BABTTS_NOERROR;
        }

        private static void Touch(EngineDictionary d)
        {
            d.Modified = true;
            d.Revision++;
            d.ModifiedTime = Now();
        }

        public static BabTtsError DictSetPassword(IntPtr dict, string oldPassword, string newPassword)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            if (d.Password != (oldPassword ?? ""))
                return BabTtsError.E_BABTTS_NOTVALIDPARAMETER;
            d.Password = newPassword ?? "";
            Touch(d);
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static BabTtsError DictAddWord(IntPtr dict, string word, string transcription, BabTtsWordType type)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            d.Entries[word] = new KeyValuePair<string, BabTtsWordType>(transcription, type);
            Touch(d);
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static BabTtsError DictRemoveWord(IntPtr dict, string word)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            if (word == null || !d.Entries.Remove(word))
                return BabTtsError.E_BABTTS_DICT_NOENTRY;
            Touch(d);
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static BabTtsError DictGetWordTrans(IntPtr dict, string word, out string transcription, out BabTtsWordType type)
        {
            KeyValuePair<string, BabTtsWordType> entry;
            if (word == null || !Get<EngineDictionary>(dict).Entries.TryGetValue(word, out entry))
            {
                transcription = null;
                type = BabTtsWordType.BABTTS_WORDTYPE_UNKNOWN;
                return BabTtsError.E_BABTTS_DICT_NOENTRY;
            }
            transcription = entry.Key;
            type = entry.Value;
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static int DictGetNumEntries(IntPtr dict)
        {
            return Get<EngineDictionary>(dict).Entries.Count;
        }

        public static int DictIsModified(IntPtr dict)
        {
            return Get<EngineDictionary>(dict).Modified ? 1 : 0;
        }

        public static BabTtsError DictEnable(IntPtr dict, bool enabled)
        {
            Get<EngineDictionary>(dict).Enabled = enabled;
            return BabTtsError.E_BABTTS_NOERROR;
        }

        // index is 0-based, in the stable order of the entries.
        public static BabTtsError DictGetEntry(IntPtr dict, uint index, out string word)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            word = index < d.Entries.Count ? d.Entries.Keys.ElementAt((int)index) : null;
            return word == null ? BabTtsError.E_BABTTS_DICT_NOENTRY : BabTtsError.E_BABTTS_NOERROR;
        }

        public static BabTtsError DictGetInfo(IntPtr dict, BABTTSDICTINFO info)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            info.Filename = d.Filename;
            info.Diconame = Path.GetFileNameWithoutExtension(d.Filename);
            info.Language = d.Language;
            info.Version = d.Version;
            info.Description = d.Description;
            info.dwNumEntries = (uint)d.Entries.Count;
            info.dwRevision = d.Revision;
            info.tCreated = d.Created;
            info.tModified = d.ModifiedTime;
            info.dwProperties = BabTtsDictProperties.BABTTS_DICT_READ | BabTtsDictProperties.BABTTS_DICT_WRITE
                | (d.Enabled ? BabTtsDictProperties.BABTTS_DICT_ENABLED : 0)
                | (d.Modified ? BabTtsDictProperties.BABTTS_DICT_MODIFIED : 0)
                | (d.Password.Length > 0 ? BabTtsDictProperties.BABTTS_DICT_PASSWORD : 0);
            return BabTtsError.E_BABTTS_NOERROR;
        }

        public static BabTtsError DictSetInfo(IntPtr dict, BABTTSDICTINFO info)
        {
            EngineDictionary d = Get<EngineDictionary>(dict);
            d.Language = info.Language ?? "";
            d.Version = info.Version ?? "";
            d.Description = info.Description ?? "";
            Touch(d);
            return BabTtsError.E_BABTTS_NOERROR;
        }
    }
}
