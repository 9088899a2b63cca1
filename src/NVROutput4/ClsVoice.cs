/*
 * Wraps a SAPI SpVoice from the SpeechLib interop. It lists the installed voices as VoiceItem
 * records, selects a voice, clamps rate and volume, and speaks text either to the audio device or
 * into a wave file in a chosen format. SAPI events are passed on as this class's own events, and
 * the StartStream and EndStream handlers keep the status field current. Voices() must run first,
 * because the voice setters and the voice-change handler read the list it builds. Each Speak call
 * swaps in a fresh SpVoice that carries over the voice, rate, volume and timeout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    public class ClsVoice
    {

        private int _rate;
        /// <summary>
        /// Clamped to -10..10 before it reaches SAPI: for example, 15 is stored and sent as 10, and
        /// -12 as -10.
        /// </summary>
        public int Rate
        {

            get { return _rate; }
            set
            {
                if (value < -10) value = -10;
                if (value > 10) value = 10;
                _rate = value;
                _spvoice.Rate = _rate;
            }
        }
        private int _volume;
        private VoiceItem _voice;
        /// <summary>
        /// SAPI token position of the selected voice, the same number as VoiceItem.key; it is not a
        /// position in _voicelist.
        /// </summary>
        private int _voiceindex; 
        private int _syncspeaktimeout;
        /// <summary>
        /// Backing field for _spvoice; assign through the property so the event hooks follow the
        /// instance.
        /// </summary>
        private SpeechLib.SpVoice withEventsField__spvoice;
        /// <summary>
        /// Filled once by Voices(). Filtered tokens are left out of it, so a position in this array
        /// can differ from the item's key.
        /// </summary>
        public VoiceItem[] _voicelist;
        private SpeechLib.SpFileStream cpFileStream;
        private bool _isManualStop = false;
        /// <summary>
        /// Set to Speaking by StartStream and back to Ready by EndStream or at the end of a file
        /// write; voice selection is refused unless it is Ready.
        /// </summary>
        private Status _currentStatus;
        /// <summary>
        /// False while speech is being written into a file.
        /// </summary>
        private bool _canPause = true;

        private ClsAudio withEventsField__audio;

        private bool _audioPlayFinish = false;

        public enum Status
        {

            Speaking = 0,
            Pausing = 1,
            Loading = 2,
            Ready = 3,
        }

        public class VoiceItem
        {
            /// <summary>
            /// Position of the token in the unfiltered GetVoices list, used to reselect the voice
            /// with GetVoices("", "").Item(key).
            /// </summary>
            public int key;
            public string id;
            public string description;
            public string name;
            public string shortshowname;
            public string fullshowname;
            public string showname;
            public string vendor;
            public string age;
            public string gender;
            public string language;
            /// <summary>
            /// Voices() always sets this to false. When it is true, the Voice setter records the
            /// item but leaves the SAPI voice unchanged.
            /// </summary>
            public bool isnetvoice;
            public SpeechLib.SpObjectToken _spToken;
        }

        public VoiceItem Voice
        {

            get
            {
                return _voice;
            }
            set
            {
                // Looks the item up by token id instead of storing the passed object, so only
                // voices in _voicelist can be selected. Nothing happens while speaking, before
                // Voices() has run, or when no id matches.
                if (this.GetStatus() == Status.Ready)
                    if (_voicelist != null)
                        for (int i = 0; i <= (_voicelist.Length - 1); i++)
                            if (string.Compare(_voicelist[i].id, value.id, false) == 0)
                            {
                                _voice = _voicelist[i];
                                _voiceindex = _voicelist[i].key;
                                // The SAPI voice is reselected by the stored key, because the key,
                                // not the list position, is the index GetVoices understands.
                                if (!_voice.isnetvoice)
                                    _spvoice.Voice = _spvoice.GetVoices("", "").Item(_voiceindex);
                            }
            }
        }
        /// <summary>
        /// Number of all tokens SAPI reported, including those Voices() filtered out; it sets the
        /// upper bound for VoiceIndex.
        /// </summary>
        private int voicetotalcount = 0;
        public int VoiceIndex
        {

            get
            {
                return _voiceindex;
            }
            set
            {
                if (this.GetStatus() == Status.Ready)
                    if (_voicelist != null)
                    {
                        // Rejects keys outside the token range: with 3 tokens, for example, 3 and
                        // -1 are ignored.
                        if (value < 0 | value > voicetotalcount - 1)
                        {
                            return;
                        }

                        //by key 找真实的语言项目
                        if (_voicelist[this.GetIndexByVoiceKey(value)].key != value)
                            return;
                        // The key check just above rejects filtered keys. GetIndexByVoiceKey
                        // returns 0 when a key is absent, and item 0 then carries a different key.
                        // Example: tokens 0, 1 and 2 with 1 filtered give keys [0, 2]; asking for
                        // 1 finds position 0 with key 0, so the setter returns without a change.
                        _voiceindex = value;
                        _voice = _voicelist[this.GetIndexByVoiceKey(value)];
                        _spvoice.Voice = _spvoice.GetVoices("", "").Item(_voiceindex);
                    }
            }
        }

        /// <summary>
        /// Linear search from key to position in _voicelist. It returns 0 when no item has the key,
        /// so callers must check the key of the item they get back. Example: with keys [0, 2], key
        /// 2 gives position 1.
        /// </summary>
        public int GetIndexByVoiceKey(int voiceindex)
        {
            for (int i = 0; i <= _voicelist.Length - 1; i++)
            {
                if (voiceindex == _voicelist[i].key)
                    return i;
            }
            return 0;
        }

        public int Volumne
        {
            get { return _volume; }
            set
            {

                // Clamped to 0..100; for example, 120 becomes 100.
                if (value < 0) value = 0;
                if (value > 100) value = 100;
                _volume = value;
                _spvoice.Volume = _volume;
            }
        }

        public int SyncSpeakTimeout
        {

            // Passes straight through to SAPI's SynchronousSpeakTimeout, which Speak copies into
            // each new SpVoice.
            get { return _spvoice.SynchronousSpeakTimeout; }
            set
            {

                _spvoice.SynchronousSpeakTimeout = value;
            }
        }

        /// <summary>
        /// Setting this unhooks the five SAPI events from the old SpVoice and hooks them to the new
        /// one, so only the current instance reports into this class; assigning null only unhooks.
        /// </summary>
        private SpeechLib.SpVoice _spvoice
        {
            get { return withEventsField__spvoice; }
            set
            {
                if (withEventsField__spvoice != null)
                {
                    withEventsField__spvoice.EndStream -= _spvoice_EndStream;
                    withEventsField__spvoice.StartStream -= _spvoice_StartStream;
                    withEventsField__spvoice.Viseme -= _spvoice_Viseme;
                    withEventsField__spvoice.VoiceChange -= _spvoice_VoiceChange;
                    withEventsField__spvoice.Word -= _spvoice_Word;
                }
                withEventsField__spvoice = value;
                if (withEventsField__spvoice != null)
                {
                    withEventsField__spvoice.EndStream += _spvoice_EndStream;
                    withEventsField__spvoice.StartStream += _spvoice_StartStream;
                    withEventsField__spvoice.Viseme += _spvoice_Viseme;
                    withEventsField__spvoice.VoiceChange += _spvoice_VoiceChange;
                    withEventsField__spvoice.Word += _spvoice_Word;
                }
            }
        }
        #region 支持HTML Xml

        private bool _IsSupportXml;

        /// <summary>
        /// When true, Speak parses the text as SAPI XML, but only if the text contains the marker
        /// &lt;set xml=true&gt;.
        /// </summary>
        public bool IsSupportXml
        {
            get { return _IsSupportXml; }
            set { _IsSupportXml = value; }
        }
        private bool _IsSupportPunc;

        /// <summary>
        /// When true, Speak adds the SAPI flag that reads punctuation aloud.
        /// </summary>
        public bool IsSupportPunc
        {
            get { return _IsSupportPunc; }
            set { _IsSupportPunc = value; }
        }
        #endregion 
    

        #region Events

        public delegate void VoiceStartEventHandler();

        public event VoiceStartEventHandler VoiceStart;
        /// <summary>
        /// Raised from the SAPI Word event with the character position and length of the word being
        /// spoken, counted within the text given to Speak.
        /// </summary>
        public delegate void VoiceHighLightEventHandler(int Pos, int Len);

        public event VoiceHighLightEventHandler VoiceHighLight;

        public delegate void VoiceViseMeEventHandler(int Duration, SpeechLib.SpeechVisemeType NextVisemeId, SpeechLib.SpeechVisemeFeature Feature, SpeechLib.SpeechVisemeType CurrentVisemeId);

        public event VoiceViseMeEventHandler VoiceViseMe;

        /// <summary>
        /// Raised when SAPI reports a voice change whose token id matches an item in _voicelist.
        /// </summary>
        public delegate void VoiceChangingEventHandler(VoiceItem Voice);

        public event VoiceChangingEventHandler VoiceChanging;

        public delegate void VoicePausingEventHandler();

        public event VoicePausingEventHandler VoicePausing;

        public delegate void VoiceResumingEventHandler();

        public event VoiceResumingEventHandler VoiceResuming;

        public delegate void VoiceEndEventHandler(bool isManualStop);

        public event VoiceEndEventHandler VoiceEnd;
        #endregion
        private ClsAudio _audio
        {
            get { return withEventsField__audio; }
            set { withEventsField__audio = value; }
        }
        /// <summary>
        /// Returns false only when the description contains the fixed vendor word, in any case, and
        /// the name contains "trial"; every other token is kept. Example: a description without the
        /// word gives true whatever the name is.
        /// </summary>
        public bool getflagfromstr2(string name, string dis)
        {
            if (!(dis.IndexOf("naturalsoft", StringComparison.CurrentCultureIgnoreCase) == -1))
                if (name.IndexOf("trial", StringComparison.CurrentCultureIgnoreCase) == -1)
                    return true;
                else return false;
            else
                return true;
        }
        #region "封装公用方法"
        public VoiceItem[] Voices()
        {
            VoiceItem _item;
            List<VoiceItem> lst = new List<VoiceItem>();


            // The list is built on the first call only and returned from the cache afterwards, so
            // voices installed later are not seen by this instance.
            if (_voicelist == null)
            {

                SpeechLib.ISpeechObjectTokens voiceobj;
                voiceobj = _spvoice.GetVoices("", "");
                if (voiceobj.Count > 0)
                {
                    // Counts every token, kept or filtered, so VoiceIndex accepts the full SAPI
                    // index range.
                    voicetotalcount = voiceobj.Count;
                    for (int i = 0; i <= voiceobj.Count - 1; i++)
                    {
                        // Tokens rejected by getflagfromstr2 are skipped but still counted, which
                        // leaves a gap in the keys.
                        if( getflagfromstr2(voiceobj.Item(i).GetAttribute("Name"),voiceobj.Item(i).GetDescription())) 
                        {

                        _item = new VoiceItem();

                        _item.id = voiceobj.Item(i).Id;
                        _item.description = voiceobj.Item(i).GetDescription(0);
                        _item.name = voiceobj.Item(i).GetAttribute("Name");
                        // The Vendor and Age reads are guarded: a failed read leaves vendor empty
                        // and sets age to "Adult".
                        try
                        {
                            _item.vendor = voiceobj.Item(i).GetAttribute("Vendor");
                        }
                        catch (Exception ex)
                        {
                            _item.vendor = "";
                        }
                        try
                        {
                            _item.age = voiceobj.Item(i).GetAttribute("Age");
                        }
                        catch (Exception ex)
                        {
                            _item.age = "Adult";
                        }
                        _item.gender = voiceobj.Item(i).GetAttribute("Gender");
                        // The raw Language attribute code is turned into a readable name by
                        // GetLocalVoiceLanguageName.
                        _item.language = this.GetLocalVoiceLanguageName(voiceobj.Item(i).GetAttribute("Language"));

                        // String.Replace throws when the search string is empty, as it is when
                        // vendor is empty; the catch then uses the trimmed name instead. Example:
                        // name "ABC Anna" with vendor "ABC" gives "Anna".
                        try
                        {
                            _item.shortshowname = _item.name.Replace(_item.vendor, "").Trim();
                        }
                        catch (Exception ex)
                        {
                            _item.shortshowname = _item.name.Trim();
                        }
                        _item.showname = _item.name;
                        _item.fullshowname = _item.description;

                        _item.isnetvoice = false;
                        // The key is the unfiltered token index i, so it differs from the list
                        // position once any token has been skipped.
                        _item.key = i;

                            
                            lst.Add(_item);
                        }
                    }
                }

                // With no tokens at all, this caches an empty array, and voicetotalcount stays 0,
                // so VoiceIndex rejects every value.
                _voicelist = lst.ToArray();
                return _voicelist;
            }
            else
            {
                return _voicelist;
            }
        }

        /// <summary>
        /// Keeps enum names that start with SAFT and whose fifth character is a digit, which are
        /// the names that state a rate. Example: "SAFT22kHz16BitMono" is kept, while "SAFTDefault"
        /// is dropped because its fifth character is D.
        /// </summary>
        public string[] GetSupportFormats()
        {

            List<string> lst = new List<string>();

            string[] all = Enum.GetNames(typeof(SpeechLib.SpeechAudioFormatType));

            for (int i = 0; i <= all.Length - 1; i++)
            {
                if (all[i].StartsWith("SAFT"))
                    if (Versioned.IsNumeric(all[i].Substring(4, 1)))
                        lst.Add(all[i]);
            }
            return lst.ToArray();
        }

        public void Speak(string text, int voiceindex = -1000, int rate = -1000, string filename = null, string fileformat = "SAFT22kHz16BitMono")
        {
            // A fresh SpVoice starts with the default audio output, so a stream set by an earlier
            // file call is not reused. The old instance's settings are copied over, and the
            // property setter moves the event hooks to the new instance.
            SpeechLib.SpVoice lastvoice = _spvoice;
            _spvoice = new SpeechLib.SpVoice();
            _spvoice.Voice = lastvoice.Voice;
            _spvoice.Rate = lastvoice.Rate;
            _spvoice.Volume = lastvoice.Volume;
            _spvoice.SynchronousSpeakTimeout = lastvoice.SynchronousSpeakTimeout;

            // When the status is not Ready, the call ends after the voice has been rebuilt and
            // nothing is spoken.
            if (_currentStatus != Status.Ready)
            {
            }
            else
            {
                // -1000 means keep the current value. Other values go through the VoiceIndex and
                // Rate setters, so their range checks and clamping apply.
                if (voiceindex != -1000)
                    this.VoiceIndex = voiceindex;
                if (rate != -1000)
                    this.Rate = rate;

                if ((filename != null))
                {
                    _canPause = false;
                    cpFileStream = new SpeechLib.SpFileStream();
                    // fileformat must be the exact name of a SpeechAudioFormatType member, as
                    // returned by GetSupportFormats; Enum.Parse throws for any other text.
                    cpFileStream.Format.Type = (SpeechLib.SpeechAudioFormatType)Enum.Parse(typeof(SpeechLib.SpeechAudioFormatType), fileformat);
                    cpFileStream.Open(filename, SpeechLib.SpeechStreamFileMode.SSFMCreateForWrite);
                    // Stops SAPI from changing the stream's format when the stream is assigned, so
                    // the file keeps the format chosen above.
                    _spvoice.AllowAudioOutputFormatChangesOnNextSet = false;
                    _spvoice.AudioOutputStream = cpFileStream;
                }

                // XML parsing needs both IsSupportXml and the literal marker, matched
                // case-sensitively; all other text is spoken as plain text. IsSupportPunc adds
                // punctuation reading in every branch.
                if (this.IsSupportXml)
                {
                    if (Strings.InStr(text, "<set xml=true>", CompareMethod.Binary) > 0)
                    {
                        if (this.IsSupportPunc)
                            _spvoice.Speak(text, SpeechLib.SpeechVoiceSpeakFlags.SVSFIsXML | SpeechLib.SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                        else
                            _spvoice.Speak(text, SpeechLib.SpeechVoiceSpeakFlags.SVSFIsXML);
                    }
                    else if (this.IsSupportPunc)
                        _spvoice.Speak(text, SpeechLib.SpeechVoiceSpeakFlags.SVSFIsNotXML | SpeechLib.SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                    else
                        _spvoice.Speak(text, SpeechLib.SpeechVoiceSpeakFlags.SVSFIsNotXML);
                }
                else if (this.IsSupportPunc)
                    _spvoice.Speak(text, SpeechLib.SpeechVoiceSpeakFlags.SVSFIsNotXML | SpeechLib.SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                else
                    _spvoice.Speak(text, SpeechLib.SpeechVoiceSpeakFlags.SVSFIsNotXML);

                // Speak is called without the async flag, so it returns only after speaking ends
                // and the file can be closed here. The stream is then cleared, so a later
                // EndStream finds no stream to close.
                if ((filename !=null))
                {

                    cpFileStream.Close();
                    cpFileStream = null;
                    _currentStatus = Status.Ready;
                    _canPause = true;
                    if (_isManualStop)
                        _isManualStop = false;
                    else
                    {
                    }
                }
            }
        }


        #endregion
        /// <summary>
        /// Returns the state last set by a stream event, a file write or the constructor; SAPI is
        /// not queried.
        /// </summary>
        public Status GetStatus()
        {
            return _currentStatus;
        }

        public ClsVoice()
        {
            this.IsSupportXml = false;
            this.IsSupportPunc = false;
            // Assigned through the property so the SAPI events are hooked from the start.
            _spvoice = new SpeechLib.SpVoice();
            _audio = new ClsAudio();
            _currentStatus = Status.Ready;
           
        }

        /// <summary>
        /// Marks the voice Ready, closes any file stream still open and resets the manual-stop flag
        /// for the next call.
        /// </summary>
        private void _spvoice_EndStream(int StreamNumber, object StreamPosition)
        {
            _currentStatus = Status.Ready;
            if (!(cpFileStream == null))
                cpFileStream.Close();
            if (_isManualStop)
                _isManualStop = false;
            else
            {
            }
        }
        /// <summary>
        /// The voice stays marked as speaking until EndStream or the end of a file write resets it.
        /// </summary>
        private void _spvoice_StartStream(int StreamNumber, object StreamPosition)
        {
            _currentStatus = Status.Speaking;
        }

        private void _spvoice_Viseme(int StreamNumber, object StreamPosition, int Duration, SpeechLib.SpeechVisemeType NextVisemeId, SpeechLib.SpeechVisemeFeature Feature, SpeechLib.SpeechVisemeType CurrentVisemeId)
        {
            // Forwards the viseme duration, ids and feature unchanged; the stream number and
            // position are not passed on.
            if (VoiceViseMe != null)
                VoiceViseMe(Duration, NextVisemeId, Feature, CurrentVisemeId);
        }

        /// <summary>
        /// Matches the new token by id against _voicelist, which Voices() must have built. A token
        /// that was filtered out finds no item, so _voice keeps its value and no event is raised.
        /// </summary>
        private void _spvoice_VoiceChange(int StreamNumber, object StreamPosition, SpeechLib.SpObjectToken VoiceObjectToken)
        {
            for (int i = 0; i <= _voicelist.Length - 1; i++)
            {
                if (string.Compare(_voicelist[i].id, VoiceObjectToken.Id, false) == 0)
                {
                    _voice = _voicelist[i];
                    if (VoiceChanging != null)
                        VoiceChanging(_voicelist[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Only CharacterPosition and Length reach VoiceHighLight; the stream number and position
        /// are not passed on.
        /// </summary>
        private void _spvoice_Word(int StreamNumber, object StreamPosition, int CharacterPosition, int Length)
        {
            if (VoiceHighLight != null)
                VoiceHighLight(CharacterPosition, Length);
        }

        /// <summary>
        /// 功能：将语音项目的语言代码转换成语言名称
        /// </summary>
        private string GetLocalVoiceLanguageName(string key)
        {
            // Only the first of several ';'-separated codes is used. Example: "409;9" is looked up
            // as "409" and gives "English_United_States".
            string k = key.Split(';')[0];
            // Keys are compared case-sensitively exactly as written; some have three characters
            // and some have four.
            if (string.Compare(k, "436", false) == 0)
            {
                return "Afrikaans";
            }
            else if (string.Compare(k, "041c", false) == 0)
            {
                return "Albanian";
            }
            else if (string.Compare(k, "401", false) == 0)
            {
                // Regional variants of one language end in the same characters; for example,
                // "401", "801" and "0c01" all give Arabic names.
                return "Arabic_Saudi_Arabia";
            }
            else if (string.Compare(k, "801", false) == 0)
            {
                return "Arabic_Iraq";
            }
            else if (string.Compare(k, "0c01", false) == 0)
            {
                return "Arabic_Egypt";
            }
            else if (string.Compare(k, "1001", false) == 0)
            {
                return "Arabic_Libya";
            }
            else if (string.Compare(k, "1401", false) == 0)
            {
                return "Arabic_Algeria";
            }
            else if (string.Compare(k, "1801", false) == 0)
            {
                return "Arabic_Morocco";
            }
            else if (string.Compare(k, "1c01", false) == 0)
            {
                return "Arabic_Tunisia";
            }
            else if (string.Compare(k, "2001", false) == 0)
            {
                return "Arabic_Oman";
            }
            else if (string.Compare(k, "2401", false) == 0)
            {
                return "Arabic_Yemen";
            }
            else if (string.Compare(k, "2801", false) == 0)
            {
                return "Arabic_Syria";
            }
            else if (string.Compare(k, "2c01", false) == 0)
            {
                return "Arabic_Jordan";
            }
            else if (string.Compare(k, "3001", false) == 0)
            {
                return "Arabic_Lebanon";
            }
            else if (string.Compare(k, "3401", false) == 0)
            {
                return "Arabic_Kuwait";
            }
            else if (string.Compare(k, "3801", false) == 0)
            {
                return "Arabic_UAE";
            }
            else if (string.Compare(k, "3c01", false) == 0)
            {
                return "Arabic_Bahrain";
            }
            else if (string.Compare(k, "4001", false) == 0)
            {
                return "Arabic_Qatar";
            }
            else if (string.Compare(k, "042b", false) == 0)
            {
                return "Armenian";
            }
            else if (string.Compare(k, "042c", false) == 0)
            {
                return "Azeri_Latin";
            }
            else if (string.Compare(k, "082c", false) == 0)
            {
                return "Azeri_Cyrillic";
            }
            else if (string.Compare(k, "42D", false) == 0)
            {
                // The uppercase D in this key matters, because the comparison is case-sensitive.
                return "Basque";
            }
            else if (string.Compare(k, "423", false) == 0)
            {
                return "Belarusian";
            }
            else if (string.Compare(k, "402", false) == 0)
            {
                return "Bulgarian";
            }
            else if (string.Compare(k, "403", false) == 0)
            {
                return "Catalan";
            }
            else if (string.Compare(k, "404", false) == 0)
            {
                return "Chinese_Taiwan";
            }
            else if (string.Compare(k, "804", false) == 0)
            {
                return "Chinese_PRC";
            }
            else if (string.Compare(k, "0c04", false) == 0)
            {
                return "Chinese_Hong_Kong";
            }
            else if (string.Compare(k, "1004", false) == 0)
            {
                return "Chinese_Singapore";
            }
            else if (string.Compare(k, "1404", false) == 0)
            {
                return "Chinese_Macau";
            }
            else if (string.Compare(k, "041a", false) == 0)
            {
                return "Croatian";
            }
            else if (string.Compare(k, "405", false) == 0)
            {
                return "Czech";
            }
            else if (string.Compare(k, "406", false) == 0)
            {
                return "Danish";
            }
            else if (string.Compare(k, "413", false) == 0)
            {
                return "Dutch_Standard";
            }
            else if (string.Compare(k, "813", false) == 0)
            {
                return "Dutch_Belgian";
            }
            else if (string.Compare(k, "409", false) == 0)
            {
                return "English_United_States";
            }
            else if (string.Compare(k, "809", false) == 0)
            {
                return "English_United_Kingdom";
            }
            else if (string.Compare(k, "0c09", false) == 0)
            {
                return "English_Australian";
            }
            else if (string.Compare(k, "1009", false) == 0)
            {
                return "English_Canadian";
            }
            else if (string.Compare(k, "1409", false) == 0)
            {
                return "English_New_Zealand";
            }
            else if (string.Compare(k, "1809", false) == 0)
            {
                return "English_Irish";
            }
            else if (string.Compare(k, "1c09", false) == 0)
            {
                return "English_South_Africa";
            }
            else if (string.Compare(k, "2009", false) == 0)
            {
                return "English_Jamaica";
            }
            else if (string.Compare(k, "2409", false) == 0)
            {
                return "English_Caribbean";
            }
            else if (string.Compare(k, "2809", false) == 0)
            {
                return "English_Belize";
            }
            else if (string.Compare(k, "2c09", false) == 0)
            {
                return "English_Trinidad";
            }
            else if (string.Compare(k, "3009", false) == 0)
            {
                return "English_Zimbabwe";
            }
            else if (string.Compare(k, "3409", false) == 0)
            {
                return "English_Philippines";
            }
            else if (string.Compare(k, "425", false) == 0)
            {
                return "Estonian";
            }
            else if (string.Compare(k, "438", false) == 0)
            {
                return "Faeroese";
            }
            else if (string.Compare(k, "429", false) == 0)
            {
                return "Farsi";
            }
            else if (string.Compare(k, "040b", false) == 0)
            {
                return "Finnish";
            }
            else if (string.Compare(k, "040c", false) == 0)
            {
                return "French_Standard";
            }
            else if (string.Compare(k, "080c", false) == 0)
            {
                return "French_Belgian";
            }
            else if (string.Compare(k, "0c0c", false) == 0)
            {
                return "French_Canadian";
            }
            else if (string.Compare(k, "100c", false) == 0)
            {
                return "French_Swiss";
            }
            else if (string.Compare(k, "140c", false) == 0)
            {
                return "French_Luxembourg";
            }
            else if (string.Compare(k, "180c", false) == 0)
            {
                return "French_Monaco";
            }
            else if (string.Compare(k, "437", false) == 0)
            {
                return "Georgian";
            }
            else if (string.Compare(k, "407", false) == 0)
            {
                return "German_Standard";
            }
            else if (string.Compare(k, "807", false) == 0)
            {
                return "German_Swiss";
            }
            else if (string.Compare(k, "0c07", false) == 0)
            {
                return "German_Austrian";
            }
            else if (string.Compare(k, "1007", false) == 0)
            {
                return "German_Luxembourg";
            }
            else if (string.Compare(k, "408", false) == 0)
            {
                return "Greek";
            }
            else if (string.Compare(k, "40D", false) == 0)
            {
                return "Hebrew";
            }
            else if (string.Compare(k, "439", false) == 0)
            {
                return "Hindi";
            }
            else if (string.Compare(k, "040e", false) == 0)
            {
                return "Hungarian";
            }
            else if (string.Compare(k, "040f", false) == 0)
            {
                return "Icelandic";
            }
            else if (string.Compare(k, "421", false) == 0)
            {
                return "Indonesian";
            }
            else if (string.Compare(k, "410", false) == 0)
            {
                return "Italian_Standard";
            }
            else if (string.Compare(k, "810", false) == 0)
            {
                return "Italian_Swiss";
            }
            else if (string.Compare(k, "411", false) == 0)
            {
                return "Japanese";
            }
            else if (string.Compare(k, "043f", false) == 0)
            {
                return "Kazakh";
            }
            else if (string.Compare(k, "457", false) == 0)
            {
                return "Konkani";
            }
            else if (string.Compare(k, "412", false) == 0)
            {
                return "Korean";
            }
            else if (string.Compare(k, "426", false) == 0)
            {
                return "Latvian";
            }
            else if (string.Compare(k, "427", false) == 0)
            {
                return "Lithuanian";
            }
            else if (string.Compare(k, "042f", false) == 0)
            {
                return "FYRO Macedonian";
            }
            else if (string.Compare(k, "043e", false) == 0)
            {
                return "Malay_Malaysia";
            }
            else if (string.Compare(k, "083e", false) == 0)
            {
                return "Malay_Brunei_Darussalam";
            }
            else if (string.Compare(k, "044e", false) == 0)
            {
                return "Marathi";
            }
            else if (string.Compare(k, "414", false) == 0)
            {
                return "Norwegian_Bokmal";
            }
            else if (string.Compare(k, "814", false) == 0)
            {
                return "Norwegian_Nynorsk";
            }
            else if (string.Compare(k, "415", false) == 0)
            {
                return "Polish";
            }
            else if (string.Compare(k, "416", false) == 0)
            {
                return "Portuguese_Brazilian";
            }
            else if (string.Compare(k, "816", false) == 0)
            {
                return "Portuguese_Standard";
            }
            else if (string.Compare(k, "418", false) == 0)
            {
                return "Romanian";
            }
            else if (string.Compare(k, "419", false) == 0)
            {
                return "Russian";
            }
            else if (string.Compare(k, "044f", false) == 0)
            {
                return "Sanskrit";
            }
            else if (string.Compare(k, "081a", false) == 0)
            {
                return "Serbian_Latin";
            }
            else if (string.Compare(k, "0c1a", false) == 0)
            {
                return "Serbian_Cyrillic";
            }
            else if (string.Compare(k, "041b", false) == 0)
            {
                return "Slovak";
            }
            else if (string.Compare(k, "424", false) == 0)
            {
                return "Slovenian";
            }
            else if (string.Compare(k, "040a", false) == 0)
            {
                return "Spanish_Traditional_Sort";
            }
            else if (string.Compare(k, "080a", false) == 0)
            {
                return "Spanish_Mexican";
            }
            else if (string.Compare(k, "0c0a", false) == 0)
            {
                return "Spanish_Modern_Sort";
            }
            else if (string.Compare(k, "100a", false) == 0)
            {
                return "Spanish_Guatemala";
            }
            else if (string.Compare(k, "140a", false) == 0)
            {
                return "Spanish_Costa_Rica";
            }
            else if (string.Compare(k, "180a", false) == 0)
            {
                return "Spanish_Panama";
            }
            else if (string.Compare(k, "1c0a", false) == 0)
            {
                return "Spanish_Dominican_Republic";
            }
            else if (string.Compare(k, "200a", false) == 0)
            {
                return "Spanish_Venezuela";
            }
            else if (string.Compare(k, "240a", false) == 0)
            {
                return "Spanish_Colombia";
            }
            else if (string.Compare(k, "280a", false) == 0)
            {
                return "Spanish_Peru";
            }
            else if (string.Compare(k, "2c0a", false) == 0)
            {
                return "Spanish_Argentina";
            }
            else if (string.Compare(k, "300a", false) == 0)
            {
                return "Spanish_Ecuador";
            }
            else if (string.Compare(k, "340a", false) == 0)
            {
                return "Spanish_Chile";
            }
            else if (string.Compare(k, "380a", false) == 0)
            {
                return "Spanish_Uruguay";
            }
            else if (string.Compare(k, "3c0a", false) == 0)
            {
                return "Spanish_Paraguay";
            }
            else if (string.Compare(k, "400a", false) == 0)
            {
                return "Spanish_Bolivia";
            }
            else if (string.Compare(k, "440a", false) == 0)
            {
                return "Spanish_El_Salvador";
            }
            else if (string.Compare(k, "480a", false) == 0)
            {
                return "Spanish_Honduras";
            }
            else if (string.Compare(k, "4c0a", false) == 0)
            {
                return "Spanish_Nicaragua";
            }
            else if (string.Compare(k, "500a", false) == 0)
            {
                return "Spanish_Puerto_Rico";
            }
            else if (string.Compare(k, "441", false) == 0)
            {
                return "Swahili";
            }
            else if (string.Compare(k, "041d", false) == 0)
            {
                return "Swedish";
            }
            else if (string.Compare(k, "081d", false) == 0)
            {
                return "Swedish_Finland";
            }
            else if (string.Compare(k, "449", false) == 0)
            {
                return "Tamil";
            }
            else if (string.Compare(k, "444", false) == 0)
            {
                return "Tatar";
            }
            else if (string.Compare(k, "041e", false) == 0)
            {
                return "Thai";
            }
            else if (string.Compare(k, "041f", false) == 0)
            {
                return "Turkish";
            }

            else if (string.Compare(k, "422", false) == 0)
            {
                return "Ukrainian";
            }
            else if (string.Compare(k, "420", false) == 0)
            {
                return "Urdu";
            }
            else if (string.Compare(k, "443", false) == 0)
            {
                return "Uzbek_Latin";
            }
            else if (string.Compare(k, "843", false) == 0)
            {
                return "Uzbek_Cyrillic";
            }
            else if (string.Compare(k, "042a", false) == 0)
            {
                return "Vietnamese";
            }
            else if (k.Length < 4)
            {
                // A key of three characters or fewer that found no match is retried with a leading
                // zero, so "41a" becomes "041a" and gives "Croatian". The recursion stops by
                // length 4 at the latest, even when the key starts out empty.
                return this.GetLocalVoiceLanguageName("0" + k);
            }
            else
            {
                // A key of four or more characters with no match gives an empty language name.
                return "";
            }
        }

    }

}
