/*
 * Wraps a text-to-speech instance for managed callers. Ten delegate types name the notifications
 * it can raise, and each kind is kept in one multicast delegate field. The add and remove
 * accessors are synchronized, and the matching raise_ methods invoke the subscribers and return an
 * int. Properties forward to per-instance calls declared elsewhere in the partial class, and the
 * DictDefList accessors record each call's status for LastError. Dispose(true) ends the instance
 * through DestroyInstance.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace BriteNia.BabTTSNet
{
	[Description("BabTTS Object")]
	public partial class BabTTS : IDisposable
	{
		/// <summary>
		/// Every handler returns int, and when several are subscribed a multicast call returns only
		/// the last handler's result.
		/// </summary>
		public delegate int SpeakHandler();
		public delegate int EndHandler();
		public delegate int PauseHandler();
		public delegate int ResumeHandler();
		public delegate int TextEndHandler();
		public delegate int PhoneHandler(BABTTSPHONEINFO p0);
		public delegate int UserMrkHandler(uint p0);
		public delegate int WordHandler(BABTTSUNITINFO p0);
		public delegate int SentenceHandler(BABTTSUNITINFO p0);
		public delegate int TextBeginHandler(BABTTSUNITINFO p0);
		/// <summary>
		/// Each field holds the combined subscriber list for one event; null means nobody is
		/// subscribed, and the raise_ method then returns 0.
		/// </summary>
		private BabTTS.SpeakHandler m_onSpeak;
		private BabTTS.EndHandler m_onEnd;
		private BabTTS.PauseHandler m_onPause;
		private BabTTS.ResumeHandler m_onResume;
		private BabTTS.TextEndHandler m_onTextEnd;
		private BabTTS.PhoneHandler m_onPhone;
		private BabTTS.UserMrkHandler m_onUserMrk;
		private BabTTS.WordHandler m_onWord;
		private BabTTS.SentenceHandler m_onSentence;
		private BabTTS.TextBeginHandler m_onTextBegin;
		internal static int BABTTS_USEDEFAULT = -1;
		private unsafe TTSWrap* m_tts;
		/// <summary>
		/// This field is static, so every BabTTS shares one array, and VoiceList hands out that
		/// same reference; changing an element is seen by all instances.
		/// </summary>
		private static string[] m_voices;
		/// <summary>
		/// Written by the DictDefList getter and setter; LastError returns whatever was stored
		/// last.
		/// </summary>
		private BabTtsError m_lasterror;
		private delCallback m_cb_del;
		/// <summary>
		/// Fills a fresh BABTTSINFO through GetInstanceInfo and casts the unsigned dwCodePage to
		/// int. Under unchecked arithmetic, values above int.MaxValue wrap to negative numbers.
		/// </summary>
		internal int GetCodePage()
		{
			BABTTSINFO info = new BABTTSINFO();
			this.GetInstanceInfo(out info);
			return (int)info.dwCodePage;
		}
		/// <summary>
		/// Every read returns a new BabDictionaries bound to this BabTTS, so two reads give two
		/// distinct objects.
		/// </summary>
		public BabDictionaries Dictionaries
		{
			get
			{
				return new BabDictionaries(this);
			}
		}
		public BabPhonemes Phonemes
		{
			get
			{
				return new BabPhonemes(this);
			}
		}
		public BabTtsError LastError
		{
			get
			{
				return m_lasterror;
			}
		}
		public string[] VoiceList
		{
			get
			{
				return m_voices;
			}
		}
		public string DictDefList
		{
			get
			{
				// The list starts as null and is filled through the ref argument; if it comes back
				// null, LastError holds the status of the call.
				string list = null;
				this.m_lasterror = this.DictGetDefList(ref list);
				return list;
			}
			set
			{
				// The status is stored rather than thrown, so a failed set shows up only through
				// LastError.
				this.m_lasterror = this.DictSetDefList(value);
			}
		}
		public BABTTSINFO InstanceInfo
		{
			get
			{
				// The return value of GetInstanceInfo is not stored in m_lasterror, so LastError
				// does not reflect this read.
				BABTTSINFO result = new BABTTSINFO();
				this.GetInstanceInfo(out result);
				return result;
			}
		}
		public event BabTTS.SpeakHandler OnSpeak
		{
			// Synchronized on an instance method locks this object, so concurrent add and remove
			// calls for these events run one at a time and no read-modify-write of a field is
			// lost.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				// Delegate.Combine appends to the invocation list, so adding the same handler
				// twice makes it run twice.
				this.m_onSpeak = (BabTTS.SpeakHandler)Delegate.Combine(this.m_onSpeak, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				// Delegate.Remove drops the last occurrence of value. Removing a handler that was
				// never added leaves the field unchanged, and removing the only handler sets the
				// field to null.
				this.m_onSpeak = (BabTTS.SpeakHandler)Delegate.Remove(this.m_onSpeak, value);
			}
		}
		[SpecialName]
		protected int raise_OnSpeak()
		{
			// The field is copied to a local first, so a remove on another thread between the null
			// test and the call cannot cause a NullReferenceException; a handler removed after the
			// copy may still run once.
			BabTTS.SpeakHandler speakHandler = this.m_onSpeak;
			if (speakHandler != null)
			{
				return speakHandler();
			}
			// With no subscriber the result is 0, which a handler may also return, so the result
			// alone cannot tell the two cases apart.
			return 0;
		}
		public event BabTTS.EndHandler OnEnd
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onEnd = (BabTTS.EndHandler)Delegate.Combine(this.m_onEnd, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onEnd = (BabTTS.EndHandler)Delegate.Remove(this.m_onEnd, value);
			}
		}
		[SpecialName]
		protected int raise_OnEnd()
		{
			BabTTS.EndHandler endHandler = this.m_onEnd;
			if (endHandler != null)
			{
				return endHandler();
			}
			return 0;
		}
		public event BabTTS.PauseHandler OnPause
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onPause = (BabTTS.PauseHandler)Delegate.Combine(this.m_onPause, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onPause = (BabTTS.PauseHandler)Delegate.Remove(this.m_onPause, value);
			}
		}
		[SpecialName]
		protected int raise_OnPause()
		{
			BabTTS.PauseHandler pauseHandler = this.m_onPause;
			if (pauseHandler != null)
			{
				return pauseHandler();
			}
			return 0;
		}
		public event BabTTS.ResumeHandler OnResume
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onResume = (BabTTS.ResumeHandler)Delegate.Combine(this.m_onResume, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onResume = (BabTTS.ResumeHandler)Delegate.Remove(this.m_onResume, value);
			}
		}
		[SpecialName]
		protected int raise_OnResume()
		{
			BabTTS.ResumeHandler resumeHandler = this.m_onResume;
			if (resumeHandler != null)
			{
				return resumeHandler();
			}
			return 0;
		}
		public event BabTTS.TextEndHandler OnTextEnd
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onTextEnd = (BabTTS.TextEndHandler)Delegate.Combine(this.m_onTextEnd, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onTextEnd = (BabTTS.TextEndHandler)Delegate.Remove(this.m_onTextEnd, value);
			}
		}
		[SpecialName]
		protected int raise_OnTextEnd()
		{
			BabTTS.TextEndHandler textEndHandler = this.m_onTextEnd;
			if (textEndHandler != null)
			{
				return textEndHandler();
			}
			return 0;
		}
		public event BabTTS.PhoneHandler OnPhone
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onPhone = (BabTTS.PhoneHandler)Delegate.Combine(this.m_onPhone, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onPhone = (BabTTS.PhoneHandler)Delegate.Remove(this.m_onPhone, value);
			}
		}
		/// <summary>
		/// The same BABTTSPHONEINFO reference goes to every subscriber, so a change made by one
		/// handler is seen by the handlers after it.
		/// </summary>
		[SpecialName]
		protected int raise_OnPhone(BABTTSPHONEINFO value0)
		{
			BabTTS.PhoneHandler phoneHandler = this.m_onPhone;
			if (phoneHandler != null)
			{
				return phoneHandler(value0);
			}
			return 0;
		}
		public event BabTTS.UserMrkHandler OnUserMrk
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onUserMrk = (BabTTS.UserMrkHandler)Delegate.Combine(this.m_onUserMrk, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onUserMrk = (BabTTS.UserMrkHandler)Delegate.Remove(this.m_onUserMrk, value);
			}
		}
		[SpecialName]
		protected int raise_OnUserMrk(uint value0)
		{
			BabTTS.UserMrkHandler userMrkHandler = this.m_onUserMrk;
			if (userMrkHandler != null)
			{
				return userMrkHandler(value0);
			}
			return 0;
		}
		public event BabTTS.WordHandler OnWord
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onWord = (BabTTS.WordHandler)Delegate.Combine(this.m_onWord, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onWord = (BabTTS.WordHandler)Delegate.Remove(this.m_onWord, value);
			}
		}
		/// <summary>
		/// All word subscribers receive one shared BABTTSUNITINFO instance, in invocation-list
		/// order.
		/// </summary>
		[SpecialName]
		protected int raise_OnWord(BABTTSUNITINFO value0)
		{
			BabTTS.WordHandler wordHandler = this.m_onWord;
			if (wordHandler != null)
			{
				return wordHandler(value0);
			}
			return 0;
		}
		public event BabTTS.SentenceHandler OnSentence
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onSentence = (BabTTS.SentenceHandler)Delegate.Combine(this.m_onSentence, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onSentence = (BabTTS.SentenceHandler)Delegate.Remove(this.m_onSentence, value);
			}
		}
		[SpecialName]
		protected int raise_OnSentence(BABTTSUNITINFO value0)
		{
			BabTTS.SentenceHandler sentenceHandler = this.m_onSentence;
			if (sentenceHandler != null)
			{
				return sentenceHandler(value0);
			}
			return 0;
		}
		public event BabTTS.TextBeginHandler OnTextBegin
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.m_onTextBegin = (BabTTS.TextBeginHandler)Delegate.Combine(this.m_onTextBegin, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				this.m_onTextBegin = (BabTTS.TextBeginHandler)Delegate.Remove(this.m_onTextBegin, value);
			}
		}
		[SpecialName]
		protected int raise_OnTextBegin(BABTTSUNITINFO value0)
		{
			BabTTS.TextBeginHandler textBeginHandler = this.m_onTextBegin;
			if (textBeginHandler != null)
			{
				return textBeginHandler(value0);
			}
			return 0;
		}
		/// <summary>
		/// DestroyInstance runs only when true is passed; a call with false does nothing here.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.DestroyInstance();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
