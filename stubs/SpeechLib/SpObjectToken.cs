// Stand-in for SAPI 5's voice tokens (SpObjectToken and the token list): one token for each voice of this
// machine's TTS, espeak-ng, with SAPI's attributes (Language is the voice's LCID in hexadecimal, e.g. 409).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EspeakNg;

namespace SpeechLib
{
    public class SpObjectToken : ISpeechObjectToken
    {
        internal const string Vendor = "eSpeak NG";
        internal readonly EspeakVoice voice;
        private readonly Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal SpObjectToken(EspeakVoice voice)
        {
            this.voice = voice;
            attributes["Name"] = voice.Name.Replace('_', ' ');
            attributes["Gender"] = voice.Gender;
            attributes["Age"] = voice.Age.Length > 0 ? voice.Age : "Adult";
            attributes["Vendor"] = Vendor;
            attributes["Language"] = LanguageId(voice.Language).ToString("x");
        }

        // The LCID of the language tag, or of its shorter prefixes; 0 when none is known.
        private static int LanguageId(string tag)
        {
            for (string[] parts = tag.Split('-'); parts.Length > 0; parts = parts.Take(parts.Length - 1).ToArray())
            {
                try
                {
                    return new CultureInfo(string.Join("-", parts)).LCID;
                }
                catch (ArgumentException)
                {
                }
            }
            return 0;
        }

        public string Id
        {
            get { return @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Speech\Voices\Tokens\eSpeakNG_" + voice.File; }
        }

        /// <summary>
        /// Locale is ignored here, and the text is always the vendor followed by the voice name,
        /// whereas SAPI returns the description stored with the token.
        /// </summary>
        public string GetDescription(int Locale = 0)
        {
            return Vendor + " " + attributes["Name"];
        }

        public string GetAttribute(string AttributeName)
        {
            string value;
            return attributes.TryGetValue(AttributeName, out value) ? value : null;
        }
    }

    internal class SpObjectTokens : ISpeechObjectTokens
    {
        private readonly List<SpObjectToken> tokens;

        internal SpObjectTokens(List<SpObjectToken> tokens)
        {
            this.tokens = tokens;
        }

        public int Count
        {
            get { return tokens.Count; }
        }

        public SpObjectToken Item(int Index)
        {
            return tokens[Index];
        }

        public IEnumerator GetEnumerator()
        {
            return tokens.GetEnumerator();
        }
    }
}
