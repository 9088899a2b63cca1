// Stand-in helper, not outside code itself: lists the voices of this machine's TTS, Debian's espeak-ng
// (`espeak-ng --voices`), for the stand-ins of the BabTTS engine and of SAPI 5.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace EspeakNg
{
    internal class EspeakVoice
    {
        public string Name;
        public string Language;
        public string Gender;
        public string Age;
        public string File;
    }

    internal static class EspeakVoices
    {
        private static List<EspeakVoice> voices;

        // Each row: Pty Language Age/Gender VoiceName File [Other Languages]. Throws when espeak-ng is missing.
        internal static List<EspeakVoice> List()
        {
            if (voices != null)
                return voices;
            ProcessStartInfo info = new ProcessStartInfo("espeak-ng", "--voices");
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            List<EspeakVoice> list = new List<EspeakVoice>();
            using (Process process = Process.Start(info))
            {
                process.StandardOutput.ReadLine();
                string line;
                while ((line = process.StandardOutput.ReadLine()) != null)
                {
                    string[] cols = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (cols.Length < 5)
                        continue;
                    string[] ageGender = cols[2].Split('/');
                    EspeakVoice voice = new EspeakVoice();
                    voice.Language = cols[1];
                    voice.Age = ageGender[0] == "--" ? "" : ageGender[0];
                    voice.Gender = ageGender.Length > 1 && ageGender[1] == "F" ? "Female" : "Male";
                    voice.Name = cols[3];
                    voice.File = cols[4];
                    list.Add(voice);
                }
                process.WaitForExit();
            }
            voices = list;
            return voices;
        }
    }
}
