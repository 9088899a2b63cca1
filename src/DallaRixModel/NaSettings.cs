/*
 * Stores application settings in a flat XML file: each setting is a child element of the root and
 * keeps its value in one attribute. Every instance shares the static root element, which the
 * constructor loads after first creating an empty file if there is none. SharedInstance hands out
 * one lazily created instance. String getters read a setting once and cache it in a field; when
 * the element is missing they add a default and save the file. Every setter updates its field and
 * the element, then saves the whole file. Boolean properties convert the attribute text, and only
 * IsOnline writes a default.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.XPath;
namespace DallaRixModel
{
    public class NaSettings
    {
        /// <summary>
        /// Computed once, when the class is first used, by putting this file name after the
        /// directory returned by NrFilePathManager.libraryDirectory(). Every load and save in the
        /// class goes to this path.
        /// </summary>
        public static string filePath = string.Format("{0}/"+ "NrSettings.xml", NrFilePathManager.libraryDirectory());

        /* the declaration of xml */
        private string speaker;
        private string _onlinekey;
        private string _speed;
        private string _style;
        private string _audiopath;
        private string _sn;
        private string _audioformat;
        private string _mp3ogg;
        private string _optioncontrol;
        private string _simplycontrol;
        private string _byletter;
        private string _byword;
        private string _bysentence;
        private string _istypingechoenabled;
        private string _reader;
        private string _OnlineVoiceIndex;
        private string _OnlineLanguageIndex;

        /// <summary>
        /// A missing Speaker element gives "Ryan". The default element is added and the file saved
        /// during the read, so the first call to a getter can create content on disk.
        /// </summary>
        public string Speaker
        {

            get
            {
                if (speaker == null)
                {
                    if (root.Element("Speaker") == null)
                    {
                        speaker = "Ryan";
                        root.Add(new XElement("Speaker", new XAttribute("value", "Ryan")));
                        root.Save(filePath);
                    }
                    else
                        speaker = root.Element("Speaker").FirstAttribute.Value;
                }
                return speaker;
            }
            // Sets the cache first, then either adds the element or overwrites its first
            // attribute. It saves the whole root to filePath on every assignment, so each set is a
            // full file write.
            set
            {
                speaker = value;
                if (root.Element("Speaker") == null)
                {
                    speaker = value;
                    root.Add(new XElement("Speaker", new XAttribute("value", value)));
                }
                else
                    root.Element("Speaker").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Uses the same lazy read and write-through steps as Speaker, with "0" as the default. The
        /// value is kept as text, exactly as assigned.
        /// </summary>
        public string OnlineKey
        {
            get
            {
                if (_onlinekey == null)
                {
                    if (root.Element("OnlineKey") == null)
                    {
                        _onlinekey = "0";
                        root.Add(new XElement("OnlineKey", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _onlinekey = root.Element("OnlineKey").FirstAttribute.Value;
                }
                return _onlinekey;
            }
            set
            {
                _onlinekey = value;
                if (root.Element("OnlineKey") == null)
                {
                    _onlinekey = value;
                    root.Add(new XElement("OnlineKey", new XAttribute("value", value)));
                }
                else
                    root.Element("OnlineKey").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Kept as a string, default "0". Nothing here parses it as a number, so any text assigned
        /// is stored unchanged.
        /// </summary>
        public string Speed
        {

            get
            {
                if (_speed == null)
                {
                    if (root.Element("Speed") == null)
                    {
                        _speed = "0";
                        root.Add(new XElement("Speed", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _speed = root.Element("Speed").FirstAttribute.Value;
                }
                return _speed;
            }
            set
            {
                _speed = value;
                if (root.Element("Speed") == null)
                {
                    _speed = value;
                    root.Add(new XElement("Speed", new XAttribute("value", value)));
                }
                else
                    root.Element("Speed").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Generic setter by element name. It uses the add-or-overwrite-then-save steps of the
        /// property setters but touches no cache field. For example, after Speaker has been read,
        /// SetEverything("Speaker", "X") changes the file while Speaker still returns the cached
        /// older value. section must be a valid XML element name, or the XElement constructor
        /// throws.
        /// </summary>
        public void SetEverything(string section, string value)
        {

            if (root.Element(section) == null)
            {
                root.Add(new XElement(section, new XAttribute("value", value)));
            }
            else
                root.Element(section).FirstAttribute.Value = value;
            root.Save(filePath);
        }

        /// <summary>
        /// Generic getter with no caching, so it reads the element on every call. For a missing
        /// element it stores defaultvar and saves. On a fresh file, GetEverything("Zoom", "100")
        /// returns "100" and leaves a Zoom element with value "100" in the file.
        /// </summary>
        public string GetEverything(string section, string defaultvar)
        {
            string value;
            // Only the first attribute is read, whatever its name. An element that exists but has
            // no attributes makes FirstAttribute null, and the read then throws.
            if (root.Element(section) == null)
            {
                value = defaultvar;
                root.Add(new XElement(section, new XAttribute("value", defaultvar)));
                root.Save(filePath);
            }
            else
                value = root.Element(section).FirstAttribute.Value;


            return value;
        }


        /// <summary>
        /// Default is "1", unlike most settings here, which start at "0". It is stored and returned
        /// as text.
        /// </summary>
        public string Style
        {

            get
            {
                if (_style == null)
                {
                    if (root.Element("Style") == null)
                    {
                        _style = "1";
                        root.Add(new XElement("Style", new XAttribute("value", "1")));
                        root.Save(filePath);
                    }
                    else
                        _style = root.Element("Style").FirstAttribute.Value;
                }
                return _style;
            }
            set
            {
                _style = value;
                if (root.Element("Style") == null)
                {
                    _style = value;
                    root.Add(new XElement("Style", new XAttribute("value", value)));
                }
                else
                    root.Element("Style").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default is the empty string. The cache test is for null, not for empty, so an empty path
        /// still counts as loaded and is not reread.
        /// </summary>
        public string AudioPath
        {

            get
            {
                if (_audiopath == null)
                {
                    if (root.Element("AudioPath") == null)
                    {
                        _audiopath = "";
                        root.Add(new XElement("AudioPath", new XAttribute("value", "")));
                        root.Save(filePath);
                    }
                    else
                        _audiopath = root.Element("AudioPath").FirstAttribute.Value;
                }
                return _audiopath;
            }
            set
            {
                _audiopath = value;
                if (root.Element("AudioPath") == null)
                {
                    _audiopath = value;
                    root.Add(new XElement("AudioPath", new XAttribute("value", value)));
                }
                else
                    root.Element("AudioPath").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default is empty text, like AudioPath. Whatever is assigned is written into the file as
        /// is.
        /// </summary>
        public string SN
        {

            get
            {
                if (_sn == null)
                {
                    if (root.Element("SN") == null)
                    {
                        _sn = "";
                        root.Add(new XElement("SN", new XAttribute("value", "")));
                        root.Save(filePath);
                    }
                    else
                        _sn = root.Element("SN").FirstAttribute.Value;
                }
                return _sn;
            }
            set
            {
                _sn = value;
                if (root.Element("SN") == null)
                {
                    _sn = value;
                    root.Add(new XElement("SN", new XAttribute("value", value)));
                }
                else
                    root.Element("SN").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// The default is a format name kept as text. The setter accepts any string and saves it
        /// without checking it against a list of formats.
        /// </summary>
        public string AudioFormat
        {

            get
            {
                if (_audioformat == null)
                {
                    if (root.Element("AudioFormat") == null)
                    {
                        _audioformat = "SAFT48kHz16BitMono";
                        root.Add(new XElement("AudioFormat", new XAttribute("value", "SAFT48kHz16BitMono")));
                        root.Save(filePath);
                    }
                    else
                        _audioformat = root.Element("AudioFormat").FirstAttribute.Value;
                }
                return _audioformat;
            }
            set
            {
                _audioformat = value;
                if (root.Element("AudioFormat") == null)
                {
                    _audioformat = value;
                    root.Add(new XElement("AudioFormat", new XAttribute("value", value)));
                }
                else
                    root.Element("AudioFormat").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "8" as text. Any numeric meaning is left to the code that reads it.
        /// </summary>
        public string MP3Ogg
        {

            get
            {
                if (_mp3ogg == null)
                {
                    if (root.Element("MP3Ogg") == null)
                    {
                        _mp3ogg = "8";
                        root.Add(new XElement("MP3Ogg", new XAttribute("value", "8")));
                        root.Save(filePath);
                    }
                    else
                        _mp3ogg = root.Element("MP3Ogg").FirstAttribute.Value;
                }
                return _mp3ogg;
            }
            set
            {
                _mp3ogg = value;
                if (root.Element("MP3Ogg") == null)
                {
                    _mp3ogg = value;
                    root.Add(new XElement("MP3Ogg", new XAttribute("value", value)));
                }
                else
                    root.Element("MP3Ogg").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "0", using the shared lazy-read and write-through steps.
        /// </summary>
        public string OptionControl
        {

            get
            {
                if (_optioncontrol == null)
                {
                    if (root.Element("OptionControl") == null)
                    {
                        _optioncontrol = "0";
                        root.Add(new XElement("OptionControl", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _optioncontrol = root.Element("OptionControl").FirstAttribute.Value;
                }
                return _optioncontrol;
            }
            set
            {
                _optioncontrol = value;
                if (root.Element("OptionControl") == null)
                {
                    _optioncontrol = value;
                    root.Add(new XElement("OptionControl", new XAttribute("value", value)));
                }
                else
                    root.Element("OptionControl").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "2". It is one of the few settings here whose default is neither "0" nor empty.
        /// </summary>
        public string SimplyControl
        {

            get
            {
                if (_simplycontrol == null)
                {
                    if (root.Element("SimplyControl") == null)
                    {
                        _simplycontrol = "2";
                        root.Add(new XElement("SimplyControl", new XAttribute("value", "2")));
                        root.Save(filePath);
                    }
                    else
                        _simplycontrol = root.Element("SimplyControl").FirstAttribute.Value;
                }
                return _simplycontrol;
            }
            set
            {
                _simplycontrol = value;
                if (root.Element("SimplyControl") == null)
                {
                    _simplycontrol = value;
                    root.Add(new XElement("SimplyControl", new XAttribute("value", value)));
                }
                else
                    root.Element("SimplyControl").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "0". ByLetter, ByWord and BySentence are three separate elements, and nothing
        /// here stops more than one being set at the same time.
        /// </summary>
        public string ByLetter
        {

            get
            {
                if (_byletter == null)
                {
                    if (root.Element("ByLetter") == null)
                    {
                        _byletter = "0";
                        root.Add(new XElement("ByLetter", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _byletter = root.Element("ByLetter").FirstAttribute.Value;
                }
                return _byletter;
            }
            set
            {
                _byletter = value;
                if (root.Element("ByLetter") == null)
                {
                    _byletter = value;
                    root.Add(new XElement("ByLetter", new XAttribute("value", value)));
                }
                else
                    root.Element("ByLetter").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "0", independent of ByLetter and BySentence.
        /// </summary>
        public string ByWord
        {

            get
            {
                if (_byword == null)
                {
                    if (root.Element("ByWord") == null)
                    {
                        _byword = "0";
                        root.Add(new XElement("ByWord", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _byword = root.Element("ByWord").FirstAttribute.Value;
                }
                return _byword;
            }
            set
            {
                _byword = value;
                if (root.Element("ByWord") == null)
                {
                    _byword = value;
                    root.Add(new XElement("ByWord", new XAttribute("value", value)));
                }
                else
                    root.Element("ByWord").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "0", independent of ByLetter and ByWord.
        /// </summary>
        public string BySentence
        {

            get
            {
                if (_bysentence == null)
                {
                    if (root.Element("BySentence") == null)
                    {
                        _bysentence = "0";
                        root.Add(new XElement("BySentence", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _bysentence = root.Element("BySentence").FirstAttribute.Value;
                }
                return _bysentence;
            }
            set
            {
                _bysentence = value;
                if (root.Element("BySentence") == null)
                {
                    _bysentence = value;
                    root.Add(new XElement("BySentence", new XAttribute("value", value)));
                }
                else
                    root.Element("BySentence").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Stored as a string with default "0", not as a bool like the font flags. The element name
        /// keeps this exact letter case, and XML element names are case-sensitive.
        /// </summary>
        public string iSTypingEchoEnabled
        {

            get
            {
                if (_istypingechoenabled == null)
                {
                    if (root.Element("iSTypingEchoEnabled") == null)
                    {
                        _istypingechoenabled = "0";
                        root.Add(new XElement("iSTypingEchoEnabled", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _istypingechoenabled = root.Element("iSTypingEchoEnabled").FirstAttribute.Value;
                }
                return _istypingechoenabled;
            }
            set
            {
                _istypingechoenabled = value;
                if (root.Element("iSTypingEchoEnabled") == null)
                {
                    _istypingechoenabled = value;
                    root.Add(new XElement("iSTypingEchoEnabled", new XAttribute("value", value)));
                }
                else
                    root.Element("iSTypingEchoEnabled").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "0", stored as text.
        /// </summary>
        public string Reader
        {

            get
            {
                if (_reader == null)
                {
                    if (root.Element("Reader") == null)
                    {
                        _reader = "0";
                        root.Add(new XElement("Reader", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _reader = root.Element("Reader").FirstAttribute.Value;
                }
                return _reader;
            }
            set
            {
                _reader = value;
                if (root.Element("Reader") == null)
                {
                    _reader = value;
                    root.Add(new XElement("Reader", new XAttribute("value", value)));
                }
                else
                    root.Element("Reader").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "0". The index is kept as text, so callers have to parse it before using it as a
        /// number.
        /// </summary>
        public string OnlineVoiceIndex
        {

            get
            {
                if (_OnlineVoiceIndex == null)
                {
                    if (root.Element("OnlineVoiceIndex") == null)
                    {
                        _OnlineVoiceIndex = "0";
                        root.Add(new XElement("OnlineVoiceIndex", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _OnlineVoiceIndex = root.Element("OnlineVoiceIndex").FirstAttribute.Value;
                }
                return _OnlineVoiceIndex;
            }
            set
            {
                _OnlineVoiceIndex = value;
                if (root.Element("OnlineVoiceIndex") == null)
                {
                    _OnlineVoiceIndex = value;
                    root.Add(new XElement("OnlineVoiceIndex", new XAttribute("value", value)));
                }
                else
                    root.Element("OnlineVoiceIndex").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Default "0", kept as text like OnlineVoiceIndex. The two indexes are stored
        /// independently.
        /// </summary>
        public string OnlineLanguageIndex
        {

            get
            {
                if (_OnlineLanguageIndex == null)
                {
                    if (root.Element("OnlineLanguageIndex") == null)
                    {
                        _OnlineLanguageIndex = "0";
                        root.Add(new XElement("OnlineLanguageIndex", new XAttribute("value", "0")));
                        root.Save(filePath);
                    }
                    else
                        _OnlineLanguageIndex = root.Element("OnlineLanguageIndex").FirstAttribute.Value;
                }
                return _OnlineLanguageIndex;
            }
            set
            {
                _OnlineLanguageIndex = value;
                if (root.Element("OnlineLanguageIndex") == null)
                {
                    _OnlineLanguageIndex = value;
                    root.Add(new XElement("OnlineLanguageIndex", new XAttribute("value", value)));
                }
                else
                    root.Element("OnlineLanguageIndex").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        //Setting
        private string _FontName;
        private string _FontSize;
        private string _FontColor;
        private string _BackGroundColor;
        private string _HighLightColor;
        private string _FontStyle;
        /// <summary>
        /// The bool caches start as false and have no "not read" state. Their getters therefore go
        /// back to the XML on every read instead of caching after the first one.
        /// </summary>
        private bool _FontBold;
        private bool _FontItalic;
        private bool _FontStrikethru;
        private bool _FontUnderline;


        /// <summary>
        /// Default "Times New Roman", added and saved on the first read when the element is
        /// missing.
        /// </summary>
        public string FontName
        {

            get
            {
                if (_FontName == null)
                {
                    if (root.Element("FontName") == null)
                    {
                        _FontName = "Times New Roman";
                        root.Add(new XElement("FontName", new XAttribute("value", "Times New Roman")));
                        root.Save(filePath);
                    }
                    else
                        _FontName = root.Element("FontName").FirstAttribute.Value;
                }
                return _FontName;
            }
            set
            {
                _FontName = value;
                if (root.Element("FontName") == null)
                {
                    _FontName = value;
                    root.Add(new XElement("FontName", new XAttribute("value", value)));
                }
                else
                    root.Element("FontName").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Default "16", stored as a string. Callers convert it to a number themselves.
        /// </summary>
        public string FontSize
        {

            get
            {
                if (_FontSize == null)
                {
                    if (root.Element("FontSize") == null)
                    {
                        _FontSize = "16";
                        root.Add(new XElement("FontSize", new XAttribute("value", "16")));
                        root.Save(filePath);
                    }
                    else
                        _FontSize = root.Element("FontSize").FirstAttribute.Value;
                }
                return _FontSize;
            }
            set
            {
                _FontSize = value;
                if (root.Element("FontSize") == null)
                {
                    _FontSize = value;
                    root.Add(new XElement("FontSize", new XAttribute("value", value)));
                }
                else
                    root.Element("FontSize").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Default "Black". Colors are stored as names, and nothing here checks that they can be
        /// parsed.
        /// </summary>
        public string FontColor
        {

            get
            {
                if (_FontColor == null)
                {
                    if (root.Element("FontColor") == null)
                    {
                        _FontColor = "Black";
                        root.Add(new XElement("FontColor", new XAttribute("value", "Black")));
                        root.Save(filePath);
                    }
                    else
                        _FontColor = root.Element("FontColor").FirstAttribute.Value;
                }
                return _FontColor;
            }
            set
            {
                _FontColor = value;
                if (root.Element("FontColor") == null)
                {
                    _FontColor = value;
                    root.Add(new XElement("FontColor", new XAttribute("value", value)));
                }
                else
                    root.Element("FontColor").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Default "White", stored as a color name string.
        /// </summary>
        public string BackGroundColor
        {

            get
            {
                if (_BackGroundColor == null)
                {
                    if (root.Element("BackGroundColor") == null)
                    {
                        _BackGroundColor = "White";
                        root.Add(new XElement("BackGroundColor", new XAttribute("value", "White")));
                        root.Save(filePath);
                    }
                    else
                        _BackGroundColor = root.Element("BackGroundColor").FirstAttribute.Value;
                }
                return _BackGroundColor;
            }
            set
            {
                _BackGroundColor = value;
                if (root.Element("BackGroundColor") == null)
                {
                    _BackGroundColor = value;
                    root.Add(new XElement("BackGroundColor", new XAttribute("value", value)));
                }
                else
                    root.Element("BackGroundColor").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Default "Yellow", stored as a color name string.
        /// </summary>
        public string HighLightColor
        {

            get
            {
                if (_HighLightColor == null)
                {
                    if (root.Element("HighLightColor") == null)
                    {
                        _HighLightColor = "Yellow";
                        root.Add(new XElement("HighLightColor", new XAttribute("value", "Yellow")));
                        root.Save(filePath);
                    }
                    else
                        _HighLightColor = root.Element("HighLightColor").FirstAttribute.Value;
                }
                return _HighLightColor;
            }
            set
            {
                _HighLightColor = value;
                if (root.Element("HighLightColor") == null)
                {
                    _HighLightColor = value;
                    root.Add(new XElement("HighLightColor", new XAttribute("value", value)));
                }
                else
                    root.Element("HighLightColor").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Default "Normal", stored as text.
        /// </summary>
        public string FontStyle
        {

            get
            {
                if (_FontStyle == null)
                {
                    if (root.Element("FontStyle") == null)
                    {
                        _FontStyle = "Normal";
                        root.Add(new XElement("FontStyle", new XAttribute("value", "Normal")));
                        root.Save(filePath);
                    }
                    else
                        _FontStyle = root.Element("FontStyle").FirstAttribute.Value;
                }
                return _FontStyle;
            }
            set
            {
                _FontStyle = value;
                if (root.Element("FontStyle") == null)
                {
                    _FontStyle = value;
                    root.Add(new XElement("FontStyle", new XAttribute("value", value)));
                }
                else
                    root.Element("FontStyle").FirstAttribute.Value = value;
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Reads the element on every get. When it is missing, nothing is written and the current
        /// field value is returned, which is false until a set. Convert.ToBoolean accepts "true" or
        /// "false" in any letter case and throws FormatException for any other text.
        /// </summary>
        public bool FontBold
        {

            get
            {
                if (root.Element("FontBold") != null)
                    _FontBold = Convert.ToBoolean(root.Element("FontBold").FirstAttribute.Value);
                return _FontBold;
            }
            set
            {
                _FontBold = value;
                // A new element is built from the bool itself, which XAttribute writes as "true"
                // or "false". An existing element gets value.ToString(), which is "True" or
                // "False". Convert.ToBoolean reads both forms back the same way.
                if (root.Element("FontBold") == null)
                {
                    _FontBold = value;
                    root.Add(new XElement("FontBold", new XAttribute("value", value)));
                }
                else
                    root.Element("FontBold").FirstAttribute.Value = value.ToString();
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Unlike the font flags, a missing element is created with "false" and saved during the
        /// read. The value is then read again from the XML on every get.
        /// </summary>
        public bool IsOnline
        {
            get
            {
                if (root.Element("IsOnline") == null)
                {
                    _isonline = false;
                    root.Add(new XElement("IsOnline", new XAttribute("value", "false")));
                    root.Save(filePath);
                }
                else
                    _isonline = Convert.ToBoolean(root.Element("IsOnline").FirstAttribute.Value);
                return _isonline;
            }
            set
            {
                _isonline = value;
                if (root.Element("IsOnline") == null)
                {
                    _isonline = value;
                    // Both branches here write value.ToString(), so the file holds "True" or
                    // "False" with a capital letter.
                    root.Add(new XElement("IsOnline", new XAttribute("value", value.ToString())));
                }
                else
                    root.Element("IsOnline").FirstAttribute.Value = value.ToString();
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Same read and write rules as FontBold: no default element is written, and the XML is
        /// parsed on every get.
        /// </summary>
        public bool FontItalic
        {

            get
            {
                if (root.Element("FontItalic") != null)
                    _FontItalic = Convert.ToBoolean(root.Element("FontItalic").FirstAttribute.Value);
                return _FontItalic;
            }
            set
            {
                _FontItalic = value;
                if (root.Element("FontItalic") == null)
                {
                    _FontItalic = value;
                    root.Add(new XElement("FontItalic", new XAttribute("value", value)));
                }
                else
                    root.Element("FontItalic").FirstAttribute.Value = value.ToString();
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Follows the FontBold steps. A missing element returns the field's current value, false
        /// at first.
        /// </summary>
        public bool FontStrikethru
        {

            get
            {
                if (root.Element("FontStrikethru") != null)
                    _FontStrikethru = Convert.ToBoolean(root.Element("FontStrikethru").FirstAttribute.Value);
                return _FontStrikethru;
            }
            set
            {
                _FontStrikethru = value;
                if (root.Element("FontStrikethru") == null)
                {
                    _FontStrikethru = value;
                    root.Add(new XElement("FontStrikethru", new XAttribute("value", value)));
                }
                else
                    root.Element("FontStrikethru").FirstAttribute.Value = value.ToString();
                root.Save(filePath);
            }
        }
        /// <summary>
        /// Follows the FontBold steps. Each set saves the whole settings file.
        /// </summary>
        public bool FontUnderline
        {

            get
            {
                if (root.Element("FontUnderline") != null)
                    _FontUnderline = Convert.ToBoolean(root.Element("FontUnderline").FirstAttribute.Value);
                return _FontUnderline;
            }
            set
            {
                _FontUnderline = value;
                if (root.Element("FontUnderline") == null)
                {
                    _FontUnderline = value;
                    root.Add(new XElement("FontUnderline", new XAttribute("value", value)));
                }
                else
                    root.Element("FontUnderline").FirstAttribute.Value = value.ToString();
                root.Save(filePath);
            }
        }

        /// <summary>
        /// Held only in memory and never read from or written to the XML. Each instance has its own
        /// copy, while root is shared by all instances.
        /// </summary>
        private int speakerIndex;
        public int SpeakerIndex
        {
            get
            {
                return speakerIndex;
            }
            set
            {
                speakerIndex = value;
            }
        }

        /// <summary>
        /// Backing field for IsOnline. The getter overwrites it on every read, so its starting
        /// value is never returned.
        /// </summary>
        private bool _isonline = false;

        /* the end of the declaration of the xml */
        static XDocument doc;
        /// <summary>
        /// Static, so every instance reads and writes the same element. Each new instance replaces
        /// it by loading again from disk, while existing instances keep their own cached string
        /// fields.
        /// </summary>
        public static XElement root;
        /// <summary>
        /// Filled by SharedInstance on its first call and returned by every later call.
        /// </summary>
        private static NaSettings sharedInstance = null;
        /// <summary>
        /// The first time, it creates the file with an XML declaration, a comment and an empty root
        /// element, then loads root from that file. A malformed file makes the load throw
        /// XmlException.
        /// </summary>
        public NaSettings()
        {
            if (!File.Exists(filePath))
            {
                doc = new XDocument
                (
                    new XDeclaration("1.0", "utf-8", "yes"),
                     new XComment("globle settings"),
                     new XElement("root")
                );
                doc.Save(filePath);
            }

            // Loading this way returns the document's root element, so later saves through root
            // write that element and its children but not the comment added when the file was
            // created.
            root = XElement.Load(filePath);
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one after that. Calling the
        /// public constructor directly still works, and it reloads the shared root.
        /// </summary>
        public static NaSettings SharedInstance()
        {
            if (sharedInstance == null)
            {
                sharedInstance = new NaSettings();
            }
            return sharedInstance;
        }

        /// <summary>
        /// Assigns only the default speaker. Through the Speaker setter this rewrites the element
        /// and saves the file; nothing is read from disk here.
        /// </summary>
        public void loadSettings()
        {
            Speaker = "Ryan";

        }

        public void saveSettings()
        {


        }



    }


}
