/*
 * Wraps a SpeechLib SpVoice to list the installed voices, pick voice, rate and volume, and speak
 * text either to audio output or into a wave file, synchronously or asynchronously. SpVoice
 * callbacks are passed on as this class's own events (start, word highlight, viseme, end). A
 * single _currentStatus value is written by the public methods, by those callbacks and, when
 * BeginSpeak writes a file, by a background thread, and Speak and BeginSpeak only run when it is
 * Ready. VoiceEnd reports whether playback was stopped by EndSpeak. Voices must be called before
 * Voice or VoiceIndex can select anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SpeechLib;
using Microsoft.Win32;
using System.Threading;

namespace TTSClass
{
    public class clsTTS
    {
        /// <summary>
        /// Kept in -10..10 by the Rate setter.
        /// </summary>
        private int _rate;//声速
        /// <summary>
        /// Kept in 0..100 by the Volumne setter.
        /// </summary>
        private int _volume;//音量
        private VoiceItem _voice;//当前声音
        /// <summary>
        /// Position in _voicelist. VoiceItem.key is the position among all SpVoice tokens, which
        /// differs once a list is filtered.
        /// </summary>
        private int _voiceindex;//当前声音索引
        /// <summary>
        /// Applied to SpVoice in the constructor only. SyncSpeakTimeout afterwards reads and writes
        /// SpVoice directly.
        /// </summary>
        private int _syncspeaktimeout = 360000;
        private SpVoice _spvoice;
        private VoiceItem[] _voicelist;
        /// <summary>
        /// Non-null only while a file synthesis is running. _spvoice_EndStream uses it to leave end
        /// reporting to the code that opened the file.
        /// </summary>
        SpFileStream cpFileStream;

        public delegate void VoicePreparingEventHandler();
        public event VoicePreparingEventHandler VoicePreparing;

        public delegate void VoiceStartEventHandler();
        public event VoiceStartEventHandler VoiceStart;
        public delegate void VoiceHighLightEventHandler(int Pos, int Len);
        public event VoiceHighLightEventHandler VoiceHighLight;

        public delegate void VoiceViseMeEventHandler(int Duration, SpeechVisemeType NextVisemeId, SpeechVisemeFeature Feature, SpeechVisemeType CurrentVisemeId);
        public event VoiceViseMeEventHandler VoiceViseMe;

        public delegate void VoiceChangingEventHandler(clsTTS.VoiceItem Voice);
        public event VoiceChangingEventHandler VoiceChanging;

        public delegate void VoicePausingEventHandler();
        public event VoicePausingEventHandler VoicePausing;

        public delegate void VoiceResumingEventHandler();
        public event VoiceResumingEventHandler VoiceResuming;

        /// <summary>
        /// The argument is true when EndSpeak caused the end. The event is raised from
        /// _spvoice_EndStream, from Speak and ResumeSpeak, and from the background thread of
        /// BeginSpeak.
        /// </summary>
        public delegate void VoiceEndEventHandler(bool isManualStop);
        public event VoiceEndEventHandler VoiceEnd;

        public delegate string VoiceRequestNext();

        /// <summary>
        /// EndSpeak sets it. BeginSpeak clears it after queuing text, and the places that raise
        /// VoiceEnd(true) directly clear it too. _spvoice_EndStream reports it without clearing it.
        /// </summary>
        bool _isManualStop = false;//是手工取消还是自然播放完
        //当前播放状态
        public enum Status
        {
            Speaking,
            Pausing,
            Loading,
            Ready
        }
        /// <summary>
        /// Gate for new speech: anything other than Ready makes Speak and BeginSpeak return without
        /// speaking.
        /// </summary>
        private Status _currentStatus = Status.Ready;
        private bool _canPause = true;
        private NetVoiceSentenceBuffer CurrentSentenceBuffer = new NetVoiceSentenceBuffer();
        private bool _audioPlayFinish = false;
        
        private int _currentNetVoiceThMgrID;
        private List<int> _stopNetVoiceMgrIDList = new List<int>();
        private BriteNia.BabTTSNet.BabTTS _acavoice;

        /// <summary>
        /// Subscribes to the SpVoice events before any speech can start, so the first StartStream
        /// and EndStream already update _currentStatus.
        /// </summary>
        public clsTTS()
        {
            _spvoice = new SpVoice();
            _spvoice.EndStream += _spvoice_EndStream;
            _spvoice.StartStream += _spvoice_StartStream;
            _spvoice.Viseme += _spvoice_Viseme;
            _spvoice.VoiceChange += _spvoice_VoiceChange;
            _spvoice.Word += _spvoice_Word;
            _spvoice.SynchronousSpeakTimeout = _syncspeaktimeout;
        }
        #region//属性
        public int Rate
        {
            get
            {
                return _rate;
            }
            set
            {
                // Out-of-range values are clamped rather than rejected: 15 becomes 10 and -20
                // becomes -10. The value is passed to SpVoice at once, even during speech.
                if (value < -10) value = -10;
                if (value > 10) value = 10;
                _rate = value;
                
                    this._spvoice.Rate = this._rate;
                
            }
        }
        /// <summary>
        /// Ignored unless status is Ready and Voices has filled the list. The match is by id, so
        /// any VoiceItem with a listed id works; an id that is not listed changes nothing.
        /// </summary>
        public VoiceItem Voice
        {
            get
            {
                return _voice;
            }
            set
            {
                if (GetStatus() == Status.Ready)
                {
                    if (_voicelist != null)
                    {
                        for (int i = 0; i <= _voicelist.Length - 1; i++)
                        {
                            if (_voicelist[i].id == value.id)
                            {
                                _voice = _voicelist[i];
                                _voiceindex = i;
                                if (_voice.isnetvoice == false)
                                {
                                    // The token is chosen by key, its index among all installed
                                    // tokens. This stays correct for a filtered list, where the
                                    // position in _voicelist differs.
                                    _spvoice.Voice = _spvoice.GetVoices("", "").Item(_voice.key);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An index outside the list is ignored silently. For a three-item list, 3 or -1 leaves the
        /// current voice in place.
        /// </summary>
        public int VoiceIndex
        {
            get
            {
                return _voiceindex;
            }
            set
            {
                if (GetStatus() == Status.Ready)
                {
                    if (_voicelist != null)
                    {
                        if (value < 0 | value > _voicelist.Length - 1) return;
                        _voiceindex = value;
                        _voice = _voicelist[value];
                        if (_voice.isnetvoice == false)
                        {
                            _spvoice.Voice = _spvoice.GetVoices("", "").Item(_voice.key);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clamped to 0..100 and applied to SpVoice immediately, as Rate is.
        /// </summary>
        public int Volumne
        {
            get
            {
                return _volume;
            }
            set
            {
                if (value < 0) value = 0;
                if (value > 100) value = 100;
                _volume = value;
                
                {
                    _spvoice.Volume = _volume;
                }
            }
        }
        public int SyncSpeakTimeout
        {
            get { return _spvoice.SynchronousSpeakTimeout; }
            set { _spvoice.SynchronousSpeakTimeout = value; }
        }
        /// <summary>
        /// Speak marks text as XML whenever this is true. BeginSpeak also requires the marker tag
        /// in the text.
        /// </summary>
        public bool IsSupportXml { get; set; }
        /// <summary>
        /// When true, the NLPSpeakPunc flag is added so punctuation is read aloud.
        /// </summary>
        public bool IsSupportPunc { get; set; }
        public VoiceRequestNext VoiceDelegate { get; set; }
        #endregion

        /// <summary>
        /// Describes one installed voice. isnetvoice is false for every item built here, and only
        /// local voices are applied to SpVoice.
        /// </summary>
        public class VoiceItem
        {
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
            public bool isnetvoice;
            public SpObjectToken _spToken;
        }

        private struct NetVoiceSentenceBuffer
        {
            public string str;
            public int rate;
            public int voiceindex;
            public bool isBuffered;
            public bool isBuffering;
            public byte[] buffer;
        }

        public void writelog(string text)
        { 
        } 

        /// <summary>
        /// Builds the list of all installed voices once and caches it in _voicelist; reflashVoice
        /// forces a rebuild. Any exception yields null. If no voices exist, nothing is assigned, so
        /// the first call returns null and a rebuild returns the earlier list.
        /// </summary>
        public VoiceItem[] Voices(bool reflashVoice = false)
        {
            try
            {
                if (_voicelist == null | reflashVoice)
                {
                    ISpeechObjectTokens voices = _spvoice.GetVoices("", "");
                    if (voices.Count > 0)
                    {
                        _voicelist = new VoiceItem[voices.Count];
                        for (int i = 0; i <= voices.Count - 1; i++)
                        {
                            _voicelist[i] = new VoiceItem();

                            VoiceItem cs = _voicelist[i];
                            cs.id = voices.Item(i).Id;
                            cs.key = i;
                            cs.description = voices.Item(i).GetDescription(0);
                            cs.name = voices.Item(i).GetAttribute("Name");
                            // Vendor and Age are read inside their own try blocks, so a failed
                            // read gives "" or "Adult" instead of dropping the voice. Name, Gender
                            // and Language have no fallback, and a failure there lands in the
                            // outer catch.
                            try
                            {
                                cs.vendor = voices.Item(i).GetAttribute("Vendor");
                            }
                            catch (Exception ex)
                            {
                                cs.vendor = "";
                            }
                            try
                            {
                                cs.age = voices.Item(i).GetAttribute("Age");
                            }
                            catch (Exception ex)
                            {
                                cs.age = "Adult";
                            }
                            cs.gender = voices.Item(i).GetAttribute("Gender");
                            cs.language = this.GetLocalVoiceLanguageName(voices.Item(i).GetAttribute("Language"));

                            // The short name removes the vendor text and "_HQ" from the name. If
                            // the replacement throws, the trimmed full name is used.
                            try
                            {
                                cs.shortshowname = cs.name.Replace(cs.vendor, "").Trim();
                                cs.shortshowname = cs.shortshowname.Replace("_HQ", "").Trim();
                            }
                            catch (Exception ex)
                            {
                                cs.shortshowname = cs.name.Trim();
                            }
                            // Gives "short name,  language" with two spaces, for example "Anna,
                            // US English".
                            cs.showname = cs.shortshowname + ",  " + cs.language;
                            cs.fullshowname = cs.description;
                            cs.isnetvoice = false;
                        }
                    }
                    return this._voicelist;
                }
                else
                {
                    return this._voicelist;
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading tokens discards the partial result and returns null.
                // _voicelist may still hold the array being filled.
                return null;
            }
        }

        /// <summary>
        /// Voices whose description lacks the fixed marker text are always kept. Marker voices are
        /// kept only when the name contains "trial". Both checks ignore case.
        /// </summary>
        public bool getflagfromstr(string name, string dis)
        {
            if (dis.IndexOf("velterel", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                if (name.IndexOf("trial", StringComparison.CurrentCultureIgnoreCase) != -1)
                {
                    return true;
                }
                else {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The complement for marker voices: kept only when the name does not contain "trial".
        /// Voices without the marker are kept in both filters.
        /// </summary>
        public bool getflagfromstr2(string name, string dis)
        {
            if (dis.IndexOf("velterel", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                if (name.IndexOf("trial", StringComparison.CurrentCultureIgnoreCase) == -1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Like the other overload, but filters tokens with getflagfromstr when flag is 0 and with
        /// getflagfromstr2 otherwise. A rebuild always replaces _voicelist, with an empty array
        /// when no token passes.
        /// </summary>
        public VoiceItem[] Voices(bool reflashVoice = false, int flag = 0)
        {
            try
            {
                List<VoiceItem> vl = new List<VoiceItem>();
                if (flag == 0) {
                    if (_voicelist == null | reflashVoice) {
                        ISpeechObjectTokens voices = _spvoice.GetVoices("", "");
                        if (voices.Count > 0)
                        {

                            for (int i = 0; i <= voices.Count - 1; i++)
                            {
                                if (getflagfromstr(voices.Item(i).GetAttribute("Name"), voices.Item(i).GetDescription(0)))
                                {
                                    VoiceItem cs = new VoiceItem();
                                    cs.id = voices.Item(i).Id;
                                    cs.description = voices.Item(i).GetDescription(0);
                                    cs.name = voices.Item(i).GetAttribute("Name");
                                    // key stays the token's index among all voices, not its
                                    // position in the filtered list, because the Voice setters use
                                    // it to fetch the token.
                                    cs.key = i;
                                    try
                                    {
                                        cs.vendor = voices.Item(i).GetAttribute("Vendor");
                                    }
                                    catch (Exception ex)
                                    {
                                        cs.vendor = "";
                                    }
                                    try
                                    {
                                        cs.age = voices.Item(i).GetAttribute("Age");
                                    }
                                    catch (Exception ex)
                                    {
                                        cs.age = "Adult";
                                    }
                                    cs.gender = voices.Item(i).GetAttribute("Gender");
                                    cs.language = this.GetLocalVoiceLanguageName(voices.Item(i).GetAttribute("Language"));

                                    try
                                    {
                                        cs.shortshowname = cs.name.Replace(cs.vendor, "").Trim();
                                        cs.shortshowname = cs.shortshowname.Replace("_HQ", "").Trim();
                                    }
                                    catch (Exception ex)
                                    {
                                        cs.shortshowname = cs.name.Trim();
                                    }
                                    cs.showname = cs.shortshowname + ",  " + cs.language;
                                    cs.fullshowname = cs.description;
                                    cs.isnetvoice = false;
                                    vl.Add(cs);
                                }
                            }
                        }
                        this._voicelist = vl.ToArray();
                        return this._voicelist;
                    }
                    else
                    {
                        return this._voicelist;
                    }
                }
                else{
                    if (_voicelist == null | reflashVoice) {
                        ISpeechObjectTokens voices = _spvoice.GetVoices("", "");
                        if (voices.Count > 0)
                        {

                            for (int i = 0; i <= voices.Count - 1; i++)
                            {
                                if (getflagfromstr2(voices.Item(i).GetAttribute("Name"), voices.Item(i).GetDescription(0)))
                                {
                                    VoiceItem cs = new VoiceItem();
                                    cs.id = voices.Item(i).Id;
                                    cs.description = voices.Item(i).GetDescription(0);
                                    cs.name = voices.Item(i).GetAttribute("Name");
                                    cs.key = i;
                                    try
                                    {
                                        cs.vendor = voices.Item(i).GetAttribute("Vendor");
                                    }
                                    catch (Exception ex)
                                    {
                                        cs.vendor = "";
                                    }
                                    try
                                    {
                                        cs.age = voices.Item(i).GetAttribute("Age");
                                    }
                                    catch (Exception ex)
                                    {
                                        cs.age = "Adult";
                                    }
                                    cs.gender = voices.Item(i).GetAttribute("Gender");
                                    cs.language = this.GetLocalVoiceLanguageName(voices.Item(i).GetAttribute("Language"));

                                    try
                                    {
                                        cs.shortshowname = cs.name.Replace(cs.vendor, "").Trim();
                                        cs.shortshowname = cs.shortshowname.Replace("_HQ", "").Trim();
                                    }
                                    catch (Exception ex)
                                    {
                                        cs.shortshowname = cs.name.Trim();
                                    }
                                    cs.showname = cs.shortshowname + ",  " + cs.language;
                                    cs.fullshowname = cs.description;
                                    cs.isnetvoice = false;
                                    vl.Add(cs);
                                }
                            }
                        }
                        this._voicelist = vl.ToArray();
                        return this._voicelist;
                    }
                    else
                    {
                        return this._voicelist;
                    }
                }
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Keeps the names of SpeechAudioFormatType that start with "SAFT" followed by a digit,
        /// such as "SAFT22kHz16BitMono", the default fileformat of Speak and BeginSpeak. A name
        /// whose fifth character is a letter is left out.
        /// </summary>
        public string[] GetSupportFormats()
        {
            List<string> list = new List<string>();
            string[] s = Enum.GetNames(typeof(SpeechAudioFormatType));
            for (int i = 0; i <= s.Length - 1; i++)
            {
                if (s[i].StartsWith("SAFT"))
                {
                    if (Microsoft.VisualBasic.Information.IsNumeric(s[i].Substring(4, 1)))
                    {
                        list.Add(s[i]);
                    }
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// Equal when text, rate and voice index all match. The single &amp; evaluates all three
        /// comparisons.
        /// </summary>
        private bool CompareSentence(NetVoiceSentenceBuffer sentenceA, NetVoiceSentenceBuffer sentenceB)
        {
            if (sentenceA.str == sentenceB.str & sentenceA.rate == sentenceB.rate & sentenceA.voiceindex == sentenceB.voiceindex)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #region//合成文件同步
        /// <summary>
        /// Speaks synchronously and blocks until done. -1000 for voiceindex or rate means keep the
        /// current setting. Net voices are skipped. With a filename, the speech is written to that
        /// file in the given format and VoiceEnd is raised here once writing ends.
        /// </summary>
        public void Speak(string text, int voiceindex = -1000, int rate = -1000, string filename = null, string fileformat = "SAFT22kHz16BitMono")
        {
            // Returns silently while speaking, pausing or writing, so a call during playback is
            // dropped, not queued.
            if (_currentStatus != Status.Ready)
                return;
                if (voiceindex != -1000)
                {
                    VoiceIndex = voiceindex;
                }
                if (rate != -1000)
                {
                    Rate = rate;
                }
                if (Voice == null || Voice.isnetvoice == false)
                {
                    if (filename != null)
                    {
                        this._canPause = false;
                        cpFileStream = new SpFileStream();
                        // Enum.Parse throws ArgumentException for a name that is not in
                        // SpeechAudioFormatType. GetSupportFormats lists valid values.
                        this.cpFileStream.Format.Type = (SpeechAudioFormatType)Enum.Parse(typeof(SpeechAudioFormatType), fileformat);
                        cpFileStream.Open(filename, SpeechStreamFileMode.SSFMCreateForWrite, false);
                        // Keeps SpVoice from changing the stream format when the output is
                        // assigned, so the audio is written in the format chosen for the file.
                        _spvoice.AllowAudioOutputFormatChangesOnNextSet = false;
                        _spvoice.AudioOutputStream = cpFileStream;
                    }
                        string voicedis = _spvoice.Voice.GetDescription(0);
                    // PurgeBeforeSpeak drops anything still queued, so only this text is spoken.
                    if (IsSupportXml)
                    {
                        if (IsSupportPunc)
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsXML | SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                        }
                        else
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsXML);
                        }
                    }
                    else
                    {
                        if (IsSupportPunc)
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsNotXML | SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                        }
                        else
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsNotXML);
                        }
                    }
                    // _spvoice_EndStream skips file mode because cpFileStream is set, so closing
                    // the file, returning output to the default device and reporting the end all
                    // happen here.
                    if (filename != null)
                    {
                        cpFileStream.Close();
                        cpFileStream = null;
                        _spvoice.AudioOutputStream = null;
                        // Ready is set before VoiceEnd, so a handler may start new speech at once.
                        this._currentStatus = Status.Ready;
                        this._canPause = true;
                        if (_isManualStop)
                        {
                            _isManualStop = false;
                            if (this.VoiceEnd != null)
                            {
                                this.VoiceEnd(true);
                            }
                        }
                        else
                        {
                            if (this.VoiceEnd != null)
                            {
                                this.writelog("Speak");
                                this.VoiceEnd(false);
                            }
                        }
                    }
                }
        }
        #endregion
        #region//合成文件异步
        /// <summary>
        /// Queues the text and returns at once. Without a filename, StartStream and EndStream move
        /// the status to Speaking and back to Ready. With a filename, a background thread waits for
        /// the end, closes the file and raises VoiceEnd on that thread, so handlers that touch UI
        /// must marshal to it.
        /// </summary>
        public void BeginSpeak(string text, int voiceindex = -1000, int rate = -1000, string filename = null, string fileformat = "SAFT22kHz16BitMono")
        {
            if (_currentStatus != Status.Ready)
                return;
            
                if (voiceindex != -1000)
                {
                    VoiceIndex = voiceindex;
                }
                if (rate != -1000)
                {
                    Rate = rate;
                }
                // Same file setup as Speak. Unlike Speak, this runs without checking for a net
                // voice.
                if (filename != null)
                {
                    this._canPause = false;
                    cpFileStream = new SpFileStream();
                    this.cpFileStream.Format.Type = (SpeechAudioFormatType)Enum.Parse(typeof(SpeechAudioFormatType), fileformat);
                    cpFileStream.Open(filename, SpeechStreamFileMode.SSFMCreateForWrite, true);
                    _spvoice.AllowAudioOutputFormatChangesOnNextSet = false;
                    _spvoice.AudioOutputStream = cpFileStream;
                }
                _spvoice.AllowAudioOutputFormatChangesOnNextSet = false;
                writelog("0");
                _spvoice.AllowAudioOutputFormatChangesOnNextSet = false;
                if (IsSupportXml)
                {
                    // XML parsing is requested only when IsSupportXml is on and the text contains
                    // "<set xml=true>". InStr compares case-sensitively by default, so other
                    // spellings are spoken as plain text.
                    if (Microsoft.VisualBasic.Strings.InStr(text, "<set xml=true>") > 0)
                    {
                        if (IsSupportPunc)
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsXML | SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                            
                        }
                        else
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsXML);
                        }
                    }
                    else
                    {
                        if (IsSupportPunc)
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsNotXML | SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                            
                        }
                        else
                        {
                            _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsNotXML);
                        }
                    }
                }
                else
                {
                    if (IsSupportPunc)
                    {
                        _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsNotXML | SpeechVoiceSpeakFlags.SVSFNLPSpeakPunc);
                        
                                 
                    }
                    else
                    {
                        _spvoice.Speak(text, SpeechVoiceSpeakFlags.SVSFlagsAsync | SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak | SpeechVoiceSpeakFlags.SVSFIsNotXML);
                    }
                }
                // Cleared after queuing, so an EndSpeak made before this call does not mark the
                // new playback as stopped.
                this._isManualStop = false;
                writelog("1");
                if (filename != null)//异步方式合成声音文件
                {
                    // Set before the thread starts, so the Ready check blocks a second call at
                    // once, before any StartStream callback arrives.
                    this._currentStatus = Status.Speaking;
                    ThreadStart threadStart = delegate()
                    {
                        // A timeout of -1 waits without limit, so the file stays open until
                        // synthesis finishes or EndSpeak purges the queue.
                        _spvoice.WaitUntilDone(-1);
                        cpFileStream.Close();
                        cpFileStream = null;
                        _spvoice.AudioOutputStream = null;
                        this._currentStatus = Status.Ready;
                        this._canPause = true;
                        // The flag is read after waiting, so an EndSpeak made during writing is
                        // reported as VoiceEnd(true).
                        if (this._isManualStop)
                        {
                            this._isManualStop = false;
                            {
                                this.writelog("2");
                                if (this.VoiceEnd != null)
                                {
                                    this.VoiceEnd(true);
                                }
                            }
                        }
                        else
                        {
                            if (this.VoiceEnd != null)
                            {
                                this.writelog("3");
                                this.VoiceEnd(false);
                            }
                        }
                        return;
                    };
                    Thread thread = new Thread(threadStart);
                    thread.Start();
                    return;
                }
            
        }
        #endregion
        #region//结束朗读
        /// <summary>
        /// Stops current speech by purging the queue. In Ready state the manual flag is reset at
        /// once and nothing else happens.
        /// </summary>
        public void EndSpeak()
        {
            this.writelog("EndSpeak");
            _isManualStop = true;
            if (_currentStatus == Status.Ready)
            {
                _isManualStop = false;
                this.writelog("return");
            }
            else
            {
                this.writelog("4");
                
                    // The paused voice's queue is already done, so no EndStream will report the
                    // stop. The status is set to Ready here directly, and the manual flag stays
                    // set.
                    if (_currentStatus == Status.Pausing & _spvoice.Status.RunningState == SpeechRunState.SRSEDone)
                    {
                        _spvoice.Resume();
                        _spvoice.Speak(null, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
                        this._currentStatus = Status.Ready;
                        _isManualStop = true;
                        this.writelog("7");
                    }
                    else
                    {
                        // Resume comes before the purge so a paused voice does not stay paused.
                        // Speaking is set before the purge because _spvoice_EndStream ignores the
                        // end while the status is Pausing; it then reports VoiceEnd(true) through
                        // the flag set above.
                        _spvoice.Resume();
                        this._currentStatus = Status.Speaking;
                        _spvoice.Speak(null, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
                        this.writelog("8");
                    }
                
            }
        }
        #endregion

        #region//得到当前状态
        /// <summary>
        /// Reflects callbacks as well as calls, so the value can change between reading and acting
        /// on it during async speech.
        /// </summary>
        public Status GetStatus()
        {
            return _currentStatus;
        }
        #endregion

       
        #region//暂停声音播报
        /// <summary>
        /// Local voices only. Runs whenever the status is not already Pausing and raises
        /// VoicePausing after SpVoice.Pause.
        /// </summary>
        public void PauseSpeak()
        {
            if (_currentStatus != Status.Pausing)
            {
                if (Voice == null || Voice.isnetvoice == false)
                {
                    _spvoice.Pause();
                    this._currentStatus = Status.Pausing;
                    if (this.VoicePausing != null)
                    {
                        this.VoicePausing();
                    }
                }
            }
        }
        #endregion
        #region//继续声音播报
        /// <summary>
        /// Local voices only. When SpVoice reports its queue done, the end was ignored by
        /// _spvoice_EndStream while paused, so this method resumes, purges, sets Ready and raises
        /// VoiceEnd itself. Otherwise it just resumes and sets Speaking.
        /// </summary>
        public void ResumeSpeak()//继续声音播报
        {
            if (_currentStatus != Status.Speaking)
            {
                if (Voice == null || Voice.isnetvoice == false)
                {
                    if (_spvoice.Status.RunningState == SpeechRunState.SRSEDone)
                    {

                        _spvoice.Resume();
                        this._currentStatus = Status.Speaking;
                        if (this.VoiceResuming != null)
                        {
                            this.VoiceResuming();
                        }

                        // Purges whatever is left before the end is reported, so nothing plays
                        // after VoiceEnd.
                        _spvoice.Speak(null, SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
                        this._currentStatus = Status.Ready;

                        if (_isManualStop)
                        {
                            _isManualStop = false;
                            if (this.VoiceEnd != null)
                            {
                                this.VoiceEnd(true);
                            }
                        }
                        else
                        {
                            if (this.VoiceEnd != null)
                            {
                                this.writelog("ResumeSpeak");
                                this.VoiceEnd(false);
                            }
                        }
                    }
                    else
                    {
                        _spvoice.Resume();
                        this._currentStatus = Status.Speaking;
                        if (this.VoiceResuming != null)
                        {
                            this.VoiceResuming();
                        }
                    }
                }
            }
        }
        #endregion
        #region//读取注册表
        /// <summary>
        /// Reads the apppath value from a fixed HKLM key opened read-only. If the key or value is
        /// missing, it returns a fixed subfolder under the user's Documents folder instead. Every
        /// key opened here is closed before returning.
        /// </summary>
        public string GetAPPPathbyReg()
        {
            RegistryKey registry_name = Registry.LocalMachine.OpenSubKey("SOFTWARE", false);
            RegistryKey registry = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Dallarix10", false);
            registry_name?.Close();
            if (registry == null || registry.GetValue("apppath") == null)
            {
                registry?.Close();
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\NaturalSoft\Settings";
            }
            else
            {
                string value = registry.GetValue("apppath").ToString();
                registry.Close();
                return value;
            }
        }
        #endregion

        #region//_spvoice控件执行方式
        
        /// <summary>
        /// Reports the natural or manual end of audio-output speech: status goes to Ready and
        /// VoiceEnd gets _isManualStop. While Pausing, the end is left to ResumeSpeak or EndSpeak,
        /// and in file mode to the code that opened the file.
        /// </summary>
        private void _spvoice_EndStream(int StreamNumber, object StreamPosition)
        {
            this.writelog("EndStream");
            if (this._currentStatus != Status.Pausing && cpFileStream == null)//写文件时由打开文件的一方关闭文件并报告结束
            {
                this._currentStatus = Status.Ready;
                if (cpFileStream != null)
                {
                    cpFileStream.Close();
                }
                if (this.VoiceEnd != null)
                {
                    this.writelog("_spvoice_EndStream");
                    this.VoiceEnd(this._isManualStop);
                }
            }
        }

        /// <summary>
        /// Every stream start, whether from Speak, BeginSpeak or a purge, marks the status Speaking
        /// before VoiceStart is raised.
        /// </summary>
        private void _spvoice_StartStream(int StreamNumber, object StreamPosition)
        {
            _currentStatus = Status.Speaking;
            if (this.VoiceStart != null)
            {
                this.VoiceStart();
            }
        }

        /// <summary>
        /// Passes the mouth-shape data through unchanged for subscribers that animate speech.
        /// </summary>
        private void _spvoice_Viseme(int StreamNumber, object StreamPosition, int Duration, SpeechVisemeType NextVisemeId, SpeechVisemeFeature Feature, SpeechVisemeType CurrentVisemeId)
        {
            if (this.VoiceViseMe != null)
            {
                this.VoiceViseMe(Duration, NextVisemeId, Feature, CurrentVisemeId);
            }
        }

        private void _spvoice_VoiceChange(int StreamNumber, object StreamPosition, SpObjectToken VoiceObjectToken)
        {
        }

        /// <summary>
        /// CharacterPosition and Length point into the text given to Speak, so subscribers can
        /// highlight the word being spoken.
        /// </summary>
        private void _spvoice_Word(int StreamNumber, object StreamPosition, int CharacterPosition, int Length)
        {
            if (this.VoiceHighLight != null)
            {
                this.VoiceHighLight(CharacterPosition, Length);
            }
        }
        #endregion
        #region//语音转换
        ~clsTTS()
        {
            try
            {
            }
            catch (Exception ex)
            {
            }
        }

        private string GetNetVoiceLanguageName(string key)
        {
            switch (key)
            {
                case "en_us":
                    return "US English";
                case "en_uk":
                    return "UK English";
                case "es_us":
                    return "Spanish";
                case "de_de":
                    return "German";
                case "fr_fr":
                    return "French";
                case "fr_ca":
                    return "Canadian French";
                case "it_it":
                    return "Italian";
                case "ar_ar":
                    return "Arabic";
                case "zh_cn":
                    return "Chinese";
                case "kr_kr":
                    return "Korean";
                case "jp_jp":
                    return "Japanese";
                case "pt-pt":
                    return "Portuguese";
            }
            return "";
        }

        /// <summary>
        /// Turns the Language attribute of a voice token into a readable name. Only the first
        /// ';'-separated entry is used, and it is lower-cased, so "0C09;809" is looked up as "0c09"
        /// and gives "English_Australian". A key not in the table gives "".
        /// </summary>
        private string GetLocalVoiceLanguageName(string key)
        {
            // Split returns at least one element, so index 0 is always present.
            string tmp_key = Microsoft.VisualBasic.Strings.Split(key, ";")[0];
            if (tmp_key == null)
                return "";
            switch (tmp_key.ToLower())
            {
                case "436":
                    return "Afrikaans";
                case "041c":
                    return "Albanian";
                case "401":
                    return "Arabic";
                case "801":
                    return "Arabic_Iraq";
                case "0c01":
                    return "Arabic_Egypt";
                case "1001":
                    return "Arabic_Libya";
                case "1401":
                    return "Arabic_Algeria";
                case "1801":
                    return "Arabic_Morocco";
                case "1c01":
                    return "Arabic_Tunisia";
                case "2001":
                    return "Arabic_Oman";
                case "2401":
                    return "Arabic_Yemen";
                case "2801":
                    return "Arabic_Syria";
                case "2c01":
                    return "Arabic_Jordan";
                case "3001":
                    return "Arabic_Lebanon";
                case "3401":
                    return "Arabic_Kuwait";
                case "3801":
                    return "Arabic_UAE";
                case "3c01":
                    return "Arabic_Bahrain";
                case "4001":
                    return "Arabic_Qatar";
                case "042b":
                    return "Armenian";
                case "042c":
                    return "Azeri_Latin";
                case "082c":
                    return "Azeri_Cyrillic";
                case "42d":
                    return "Basque";
                case "423":
                    return "Belarusian";
                case "402":
                    return "Bulgarian";
                case "403":
                    return "Catalan";
                case "404":
                    return "Chinese_Taiwan";
                case "804":
                    return "Chinese";
                case "0c04":
                    return "Chinese_Hong_Kong";
                case "1004":
                    return "Chinese_Singapore";
                case "1404":
                    return "Chinese_Macau";
                case "041a":
                    return "Croatian";
                case "405":
                    return "Czech";
                case "406":
                    return "Danish";
                case "413":
                    return "Dutch_Standard";
                case "813":
                    return "Dutch_Belgian";
                case "409":
                    return "US English";
                case "809":
                    return "UK English";
                case "0c09":
                    return "English_Australian";
                case "1009":
                    return "English_Canadian";
                case "1409":
                    return "English_New_Zealand";
                case "1809":
                    return "English_Irish";
                case "1c09":
                    return "English_South_Africa";
                case "2009":
                    return "English_Jamaica";
                case "2409":
                    return "English_Caribbean";
                case "2809":
                    return "English_Belize";
                case "2c09":
                    return "English_Trinidad";
                case "3009":
                    return "English_Zimbabwe";
                case "3409":
                    return "English_Philippines";
                case "425":
                    return "Estonian";
                case "438":
                    return "Faeroese";
                case "429":
                    return "Farsi";
                case "040b":
                    return "Finnish";
                case "040c":
                    return "French";
                case "40c":
                    return "French";
                case "080c":
                    return "French_Belgian";
                case "0c0c":
                    return "Canadian French";
                case "100c":
                    return "French_Swiss";
                case "140c":
                    return "French_Luxembourg";
                case "180c":
                    return "French_Monaco";
                case "437":
                    return "Georgian";
                case "407":
                    return "German";
                case "807":
                    return "German_Swiss";
                case "0c07":
                    return "German_Austrian";
                case "1007":
                    return "German_Luxembourg";
                case "408":
                    return "Greek";
                case "40d":
                    return "Hebrew";
                case "439":
                    return "Hindi";
                case "040e":
                    return "Hungarian";
                case "040f":
                    return "Icelandic";
                case "421":
                    return "Indonesian";
                case "410":
                    return "Italian";
                case "810":
                    return "Italian_Swiss";
                case "411":
                    return "Japanese";
                case "043f":
                    return "Kazakh";
                case "457":
                    return "Konkani";
                case "412":
                    return "Korean";
                case "426":
                    return "Latvian";
                case "427":
                    return "Lithuanian";
                case "042f":
                    return "FYRO Macedonian";
                case "043e":
                    return "Malay_Malaysia";
                case "083e":
                    return "Malay_Brunei_Darussalam";
                case "044e":
                    return "Marathi";
                case "414":
                    return "Norwegian_Bokmal";
                case "814":
                    return "Norwegian_Nynorsk";
                case "415":
                    return "Polish";
                case "416":
                    return "Portuguese_Brazilian";
                case "816":
                    return "Portuguese";
                case "418":
                    return "Romanian";
                case "419":
                    return "Russian";
                case "044f":
                    return "Sanskrit";
                case "081a":
                    return "Serbian_Latin";
                case "0c1a":
                    return "Serbian_Cyrillic";
                case "041b":
                    return "Slovak";
                case "424":
                    return "Slovenian";
                case "040a":
                    return "Spanish_Traditional_Sort";
                case "080a":
                    return "Spanish_Mexican";
                case "0c0a":
                    return "Spanish_Modern_Sort";
                case "100a":
                    return "Spanish_Guatemala";
                case "140a":
                    return "Spanish_Costa_Rica";
                case "180a":
                    return "Spanish_Panama";
                case "1c0a":
                    return "Spanish_Dominican_Republic";
                case "200a":
                    return "Spanish_Venezuela";
                case "240a":
                    return "Spanish_Colombia";
                case "280a":
                    return "Spanish_Peru";
                case "2c0a":
                    return "Spanish_Argentina";
                case "300a":
                    return "Spanish_Ecuador";
                case "340a":
                    return "Spanish_Chile";
                case "380a":
                    return "Spanish_Uruguay";
                case "3c0a":
                    return "Spanish_Paraguay";
                case "400a":
                    return "Spanish_Bolivia";
                case "440a":
                    return "Spanish_El_Salvador";
                case "480a":
                    return "Spanish_Honduras";
                case "4c0a":
                    return "Spanish_Nicaragua";
                case "500a":
                    return "Spanish_Puerto_Rico";
                case "540a":
                    return "Spanish";
                case "441":
                    return "Swahili";
                case "041d":
                    return "Swedish";
                case "081d":
                    return "Swedish";
                case "449":
                    return "Tamil";
                case "444":
                    return "Tatar";
                case "041e":
                    return "Thai";
                case "041f":
                    return "Turkish";
                case "422":
                    return "Ukrainian";
                case "420":
                    return "Urdu";
                case "443":
                    return "Uzbek_Latin";
                case "843":
                    return "Uzbek_Cyrillic";
                case "042a":
                    return "Vietnamese";
            }
            // Keys shorter than four characters are retried with a leading zero until they reach
            // four. For example "c0a" becomes "0c0a", which gives "Spanish_Modern_Sort". A
            // four-character key with no match ends the recursion with "".
            if (tmp_key.Length < 4)
                return GetLocalVoiceLanguageName("0" + tmp_key);
            return "";
        }
        #endregion
    }
}
