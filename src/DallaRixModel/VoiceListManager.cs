/*
 * Keeps a list of voice entries persisted with BinaryFormatter in a voicelist.bin file under the
 * library directory. The constructor opens that file once and keeps the stream open. load reads
 * the whole list from offset 0, and addVoice and deleteVoice change the list in memory and then
 * call save, which writes it back from offset 0. SharedInstance lazily creates one process-wide
 * manager, though the public constructor allows more, each opening its own stream on the same
 * file.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

namespace DallaRixModel
{
    [Serializable]
    public class Voice
    {
        private string urlPath;

        public string UrlPath
        {
            get { return urlPath; }
            set { urlPath = value; }
        }
        private string configPath;

        public string ConfigPath
        {
            get { return configPath; }
            set { configPath = value; }
        }
        private string sex;

        public string Sex
        {
            get { return sex; }
            set { sex = value; }
        }
        private string language;

        public string Language
        {
            get { return language; }
            set { language = value; }
        }
        private string voiceName;

        public string VoiceName
        {
            get { return voiceName; }
            set { voiceName = value; }
        }

    }


    [Serializable]
    public class VoiceListManager
    {
        private List<Voice> voiceList;

        public List<Voice> VoiceList
        {
            get
            {
                return voiceList;
            }
            set
            {
                voiceList = value;
            }

        }

        private string fileName;

        /// <summary>
        /// Opened in the constructor and kept for the manager's lifetime; both load and save seek
        /// it to 0 before use.
        /// </summary>
        private Stream fileStream;

        private BinaryFormatter binFormat;

        private static VoiceListManager sharedInstance = null;

        public static VoiceListManager SharedInstance()
        {
            if (sharedInstance == null)
            {
                sharedInstance = new VoiceListManager();
            }
            return sharedInstance;
        }

        public VoiceListManager()
        {
            fileName = NrFilePathManager.libraryDirectory() + "\\" + "voicelist.bin";
            if (File.Exists(fileName))
            {
                fileStream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
            }
            else
            {
                fileStream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            }
            binFormat = new BinaryFormatter();
            voiceList = new List<Voice>();
            load();
        }

        public void load()
        {
            voiceList.Clear();
            fileStream.Position = 0;
            // A newly created file has length zero, so the list stays empty instead of Deserialize
            // failing on no data.
            if (fileStream.Length == 0)
            {
                return;
            }
            // Replaces the list object itself, so references taken from VoiceList before a load no
            // longer see the manager's list.
            voiceList = (List<Voice>)binFormat.Deserialize(fileStream);
        }

        public void save()
        {
            fileStream.Position = 0;
            binFormat.Serialize(fileStream, voiceList);
        }

        public Voice addVoice(string voiceName,string language,string sex,string configPath,string urlPath)
        {

            foreach (Voice currentVoice in voiceList)
            {
                // The match ignores case: adding "Anna" when "anna" exists returns null and leaves
                // the file untouched.
                if (currentVoice.VoiceName.ToLower() == voiceName.ToLower())
                {
                    return null;
                }
            }
            Voice newVoice = new Voice();
            newVoice.VoiceName = voiceName;
            newVoice.Language = language;
            newVoice.Sex = sex;
            newVoice.ConfigPath = configPath;
            newVoice.UrlPath = urlPath;
            voiceList.Add(newVoice);
            save();
            return newVoice;
        }


        public void deleteVoice(Voice voice)
        {
            // Voice does not override Equals, so only the same instance held in the list is
            // removed; a voice not in the list leaves it unchanged, but the file is still
            // rewritten.
            voiceList.Remove(voice);
            save();
        }
      
    }
}
