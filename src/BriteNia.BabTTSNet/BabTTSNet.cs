/*
 * Declares the numeric vocabulary of a text-to-speech interface: synthesizer choices, bit-flag
 * sets for writing, speaking and inserting text, open and access modes, word classes, sampling
 * rates, pause levels, parameter ids, event masks, reading modes and licence descriptors. The
 * three text flag enums share one bit layout, so a given source, encoding, tag, file-format or
 * reading-mode bit means the same thing whether a call writes, speaks or inserts text. Several
 * enums reuse each other's values, so a value can be cast from one to the other without
 * translation. The pause types reuse parameter ids, and the reading modes reuse the READ_* flag
 * bits. DescriptionAttribute from System.ComponentModel gives many members a short display label.
 */
using System;
using System.ComponentModel;

namespace BriteNia.BabTTSNet
{ 
	/// <summary>
	/// Only the first three members carry a Description, so code that reads display labels through
	/// reflection finds none for the unknown value.
	/// </summary>
	public enum BabTtsSynth
	{
		[Description("Babil")]					BABTTS_SYNTH_BABIL				= 0x00000000, 									//!< The default synthesizer.
		[Description("BrightSpeech")]			BABTTS_SYNTH_BRIGHTSPEECH		= 0x00000001, 									//!< The Premium synthesizer.
		[Description("Selector")]				BABTTS_SYNTH_SELECTOR			= 0x00000002, 									//!< For internal use only.
		/// <summary>
		/// unchecked lets the all-ones pattern 0xFFFFFFFF, which exceeds int.MaxValue, become the
		/// signed value -1; without it this constant conversion would not compile.
		/// </summary>
		BABTTS_SYNTH_UNKNOWN			= unchecked((int)0xFFFFFFFF),					//!< For internal use only.
	};

	/// <summary>
	/// This bit layout is shared with the speak and insert-text flags: bit 0 picks file or text,
	/// bits 1 to 4 the text encoding, bit 6 SAPI tagging, bits 15 to 19 the output file format and
	/// bits 22 to 24 the reading mode. For example, a UTF-8 file written as WAV is BABTTS_FILE |
	/// BABTTS_TXT_UTF8 | BABTTS_FILE_WAV = 1 + 8 + 65536 = 65545.
	/// </summary>
	[Flags]
	public enum BabTtsWriteFlags
	{
		BABTTS_FILE				= 1,													//!< A file to write (referring to 'BABTTS_READ_DEFAULT').
		/// <summary>
		/// BABTTS_TEXT shares the value 0 with BABTTS_TXT_ANSI, BABTTS_TAG_NO and
		/// BABTTS_READ_DEFAULT, so these defaults mean bits left clear; HasFlag on any of them
		/// always returns true, and ToString on 0 may show any of those names.
		/// </summary>
		BABTTS_TEXT				= 0,													//!< A text to write.

		/// <summary>
		/// The encoding bits are one-hot, and ANSI is the absence of all four, so detecting ANSI
		/// means checking (flags &amp; 0x1E) == 0, where 0x1E is 2 + 4 + 8 + 16 = 30.
		/// </summary>
		BABTTS_TXT_ANSI			= (0 << 1),												//!< An ANSI text to synthesize (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_OEM			= (1 << 1),												//!< An OEM text to synthesize (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_UC2			= (1 << 2),												//!< An UNICODE UCS-2 text to synthesize (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_UTF8			= (1 << 3),												//!< An UTF-8 text to synthesize (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_MACROMAN		= (1 << 4),												//!< A Mac Roman text to synthesize (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TAG_NO			= (0 << 6),												//!< No tagged text to synthesize (referring to 'BABTTS_TXT_ANSI').
		BABTTS_TAG_SAPI			= (1 << 6),												//!< A SAPI tagged text to synthesize (referring to 'BABTTS_TXT_ANSI').

		BABTTS_READ_DEFAULT		= 0,													//!< Default is reading a text (referring to 'BABTTS_TEXT').
		BABTTS_READ_TEXT		= (1 << 22),											//!< Telling to read a text (referring to 'BABTTS_BABTTS_TEXT').
		BABTTS_READ_WORD		= (1 << 23),											//!< Telling to read a word (referring to 'BABTTS_BABTTS_TEXT').
		BABTTS_READ_LETTER		= (1 << 24),											//!< Telling to read a letter (referring to 'BABTTS_BABTTS_TEXT').

		/// <summary>
		/// The file-format bits give RAW 32768, WAV 65536, AU 131072, VOX 262144 and AIFF 524288;
		/// none is zero, so leaving these bits clear selects no format.
		/// </summary>
		BABTTS_FILE_RAW			= (1 << 15),											//!< A RAW format to write (referring to 'BABTTS_FILE').
		BABTTS_FILE_WAV			= (1 << 16),											//!< A WAV format to write (referring to 'BABTTS_FILE').
		BABTTS_FILE_AU			= (1 << 17),											//!< An AU format to write (referring to 'BABTTS_FILE').
		BABTTS_FILE_VOX			= (1 << 18),											//!< A VOX format to write (referring to 'BABTTS_FILE').
		BABTTS_FILE_AIFF		= (1 << 19),											//!< An AIFF format to write (referring to 'BABTTS_FILE').
	};

	/// <summary>
	/// This enum uses the same layout as the write flags plus bit 30 for the sync or async choice,
	/// and it reuses the file-format values at bits 15 to 19.
	/// </summary>
	[Flags]
	public enum BabTtsSpeakFlags
	{
		BABTTS_SYNC				= (0 << 30),											//!< A synchronous speak.
		/// <summary>
		/// 1 &lt;&lt; 30 is 1073741824, the highest bit in this enum and still positive.
		/// BABTTS_SYNC is 0, so a speak is synchronous whenever this bit is clear; for example,
		/// BABTTS_ASYNC | BABTTS_TXT_UC2 is 1073741828.
		/// </summary>
		BABTTS_ASYNC			= (1 << 30),											//!< An asynchronous speak.

		BABTTS_FILE				= 1,													//!< A file to speak (referring to 'BABTTS_READ_DEFAULT').
		BABTTS_TEXT				= 0,													//!< A text to speak.

		BABTTS_TXT_ANSI			= (0 << 1),												//!< An ANSI text to speak (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_OEM			= (1 << 1),												//!< An OEM text to speak (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_UC2			= (1 << 2),												//!< An UNICODE UCS-2 text to speak (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_UTF8			= (1 << 3),												//!< An UTF-8 text to speak (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_MACROMAN		= (1 << 4),												//!< A Mac Roman text to speak (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TAG_NO			= (0 << 6),												//!< No tagged text to speak (referring to 'BABTTS_TXT_ANSI').
		BABTTS_TAG_SAPI			= (1 << 6),												//!< A SAPI tagged text to speak (referring to 'BABTTS_TXT_ANSI').

		BABTTS_READ_DEFAULT		= 0,													//!< Default is reading a text (referring to 'BABTTS_TEXT').
		BABTTS_READ_TEXT		= (1 << 22),											//!< Telling to read a text (referring to 'BABTTS_BABTTS_TEXT').
		BABTTS_READ_WORD		= (1 << 23),											//!< Telling to read a word (referring to 'BABTTS_BABTTS_TEXT').
		BABTTS_READ_LETTER		= (1 << 24),											//!< Telling to read a letter (referring to 'BABTTS_BABTTS_TEXT').

		BABTTS_FILE_RAW			= (1 << 15),											//!< A RAW format to speak (referring to 'BABTTS_FILE').
		BABTTS_FILE_WAV			= (1 << 16),											//!< A WAV format to speak (referring to 'BABTTS_FILE').
		BABTTS_FILE_AU			= (1 << 17),											//!< An AU format to speak (referring to 'BABTTS_FILE').
		BABTTS_FILE_VOX			= (1 << 18),											//!< A VOX format to speak (referring to 'BABTTS_FILE').
		BABTTS_FILE_AIFF		= (1 << 19),											//!< An AIFF format to speak (referring to 'BABTTS_FILE').
	};

	/// <summary>
	/// Only the source, encoding, tag and reading-mode bits of the shared layout appear here, so
	/// the file-format and async values of the other flag enums have no name in this type.
	/// </summary>
	[Flags]
	public enum BabTtsInsertTextFlags
	{
		BABTTS_FILE				= 1,													//!< A file to read (referring to 'BABTTS_READ_DEFAULT').
		BABTTS_TEXT				= 0,													//!< A text to read.

		BABTTS_TXT_ANSI			= (0 << 1),												//!< An ANSI text to insert (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_OEM			= (1 << 1),												//!< An OEM text to insert (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_UC2			= (1 << 2),												//!< An UNICODE UCS-2 text to insert (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_UTF8			= (1 << 3),												//!< An UTF-8 text to insert (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TXT_MACROMAN		= (1 << 4),												//!< A Mac Roman text to insert (referring to 'BABTTS_FILE' or 'BABTTS_TEXT').
		BABTTS_TAG_NO			= (0 << 6),												//!< No tagged text to insert (referring to 'BABTTS_TXT_ANSI').
		BABTTS_TAG_SAPI			= (1 << 6),												//!< A SAPI tagged text to insert (referring to 'BABTTS_TXT_ANSI').

		BABTTS_READ_DEFAULT		= 0,													//!< Default is reading a text (referring to 'BABTTS_TEXT').
		BABTTS_READ_TEXT		= (1 << 22),											//!< Telling to read a text (referring to 'BABTTS_BABTTS_TEXT').
		BABTTS_READ_WORD		= (1 << 23),											//!< Telling to read a word (referring to 'BABTTS_BABTTS_TEXT').
		BABTTS_READ_LETTER		= (1 << 24),											//!< Telling to read a letter (referring to 'BABTTS_BABTTS_TEXT').
	};

	/// <summary>
	/// The enum is not marked [Flags], although BABTTS_USEDEFDICT is the single bit 4 and
	/// BABTTS_DEFAULT is 0; combining the two by cast gives 4, which ToString reports as
	/// BABTTS_USEDEFDICT.
	/// </summary>
	public enum BabTtsOpenModes
	{
		[Description("UseDefDict")]		BABTTS_USEDEFDICT		= (1 << 2),											//!< For internal use only.
		[Description("Default")]		BABTTS_DEFAULT			= 0,													//!< The only open mode available.
	};

	/// <summary>
	/// This is a plain two-value choice, not a bit set: 0 selects global access and 1 selects
	/// per-user access.
	/// </summary>
	public enum BabTtsType
	{
		BABTTS_TYPE_GLOBAL		= 0,													//!< Global access, 'usrKey' must be 'NULL' (referring to 'babtts_CreatePronObj').
		BABTTS_TYPE_USER		= 1,													//!< User access, 'usrKey' must be the user pass key (referring to 'babtts_CreatePronObj').
	};

	/// <summary>
	/// Each word class takes its own bit from 0x0001 to 0x8000, with Unknown as 0, yet the enum has
	/// no [Flags] attribute. A combined value such as NOUN | VERB = 3 therefore prints as the
	/// number 3 rather than as names.
	/// </summary>
	public enum BabTtsWordType
	{
		[Description("Unknown")]			BABTTS_WORDTYPE_UNKNOWN			= 0x0000,									//!< Unknown type of word.
		[Description("Noun")]				BABTTS_WORDTYPE_NOUN			= 0x0001,									//!< Type of noun.
		[Description("Verb")]				BABTTS_WORDTYPE_VERB			= 0x0002,									//!< Type of verb.
		[Description("Adverb")]				BABTTS_WORDTYPE_ADVERB			= 0x0004,									//!< Type of adverb.
		[Description("Adjective")]			BABTTS_WORDTYPE_ADJECTIVE		= 0x0008,									//!< Type of adjective.
		[Description("Propernoun")]			BABTTS_WORDTYPE_PROPERNOUN		= 0x0010,									//!< Type of propernoun.
		[Description("Pronoun")]			BABTTS_WORDTYPE_PRONOUN			= 0x0020,									//!< Type of pronoun.
		[Description("Conjunction")]		BABTTS_WORDTYPE_CONJUNCTION		= 0x0040,									//!< Type of conjunction.
		[Description("Cardinal")]			BABTTS_WORDTYPE_CARDINAL		= 0x0080,									//!< Type of cardinal.
		[Description("Ordinal")]			BABTTS_WORDTYPE_ORDINAL			= 0x0100,									//!< Type of ordinal.
		[Description("Determiner")]			BABTTS_WORDTYPE_DETERMINER		= 0x0200,									//!< Type of determiner.
		[Description("Qualifier")]			BABTTS_WORDTYPE_QUANTIFIER		= 0x0400,									//!< Type of qualifier.
		[Description("Punctuation")]		BABTTS_WORDTYPE_PUNCTUATION		= 0x0800,									//!< Type of punctuation.
		[Description("Contraction")]		BABTTS_WORDTYPE_CONTRACTION		= 0x1000,									//!< Type of contraction.
		[Description("Interjection")]		BABTTS_WORDTYPE_INTERJECTION	= 0x2000,									//!< Type of interjection.
		[Description("Abbreviation")]		BABTTS_WORDTYPE_ABBREVIATION	= 0x4000,									//!< Type of abbreviation.
		/// <summary>
		/// 0x8000 is 32768, which fits in an int, so this value stays positive; it is the highest
		/// of the sixteen class bits.
		/// </summary>
		[Description("Preposition")]		BABTTS_WORDTYPE_PREPOSITION		= unchecked((int)0x8000)											//!< Type of preposition.
	};

	/// <summary>
	/// Values are whole kilohertz numbers, not hertz: the 22KHz member is 22 and the 44KHz member
	/// is 44.
	/// </summary>
	public enum BabTtsSamplingRate
	{
		[Description("6KHz")]			BABTTS_SAMP_6KHZ						= 6, 									//!< The voicebank sampling rate 6KHz.
		[Description("8KHz")]			BABTTS_SAMP_8KHZ						= 8, 									//!< The voicebank sampling rate 8KHz.
		[Description("11KHz")]			BABTTS_SAMP_11KHZ						= 11,									//!< The voicebank sampling rate 11KHz.
		[Description("16KHz")]			BABTTS_SAMP_16KHZ						= 16,									//!< The voicebank sampling rate 16KHz.
		[Description("22KHz")]			BABTTS_SAMP_22KHZ						= 22,									//!< The voicebank sampling rate 22KHz.
		[Description("32KHz")]			BABTTS_SAMP_32KHZ						= 32,									//!< The voicebank sampling rate 32KHz.
		[Description("44KHz")]			BABTTS_SAMP_44KHZ						= 44,									//!< The voicebank sampling rate 44KHz.
		/// <summary>
		/// unchecked turns 0xFFFFFFFF into -1, which cannot collide with any of the positive
		/// kilohertz values.
		/// </summary>
		BABTTS_SAMP_UNKNOWN						= unchecked((int)0xFFFFFFFF)			//!< For internal use only.
	};

	/// <summary>
	/// These are ordered levels, not durations: 0 leaves the current pause untouched, and 1 to 5
	/// rise from shortest to longest.
	/// </summary>
	public enum BabTtsPause
	{
		[Description("Default")]		BABTTS_PAUSE_DEFAULT	= 0x0000,										//!< Default duration, do not change the corresponding pause value.
		[Description("Very short")]		BABTTS_PAUSE_VERYSHORT	= 0x0001,										//!< Minimum pause value.
		[Description("Short")]			BABTTS_PAUSE_SHORT		= 0x0002,										//!< Small pause value.
		[Description("Medium")]			BABTTS_PAUSE_MEDIUM		= 0x0003,										//!< Medium pause value.
		[Description("Long")]			BABTTS_PAUSE_LONG		= 0x0004,										//!< Strong pause value.
		[Description("Very long")]		BABTTS_PAUSE_VERYLONG	= 0x0005,										//!< Maximum pause value.
	};

	/// <summary>
	/// Each member reuses the id of the matching BabTtsParam pause parameter, so
	/// (BabTtsParam)(int)BabTtsPauseType.PAUSECOMMA is BABTTS_PARAM_PAUSECOMMA, 21. Because the
	/// values come from constant expressions, renumbering a BabTtsParam pause id moves this enum
	/// with it, but a new pause parameter must be added here by hand.
	/// </summary>
	public enum BabTtsPauseType
	{	
		PAUSEPUNCT = (int)BabTtsParam.BABTTS_PARAM_PAUSEPUNCT,
		PAUSESEMICOLON = (int)BabTtsParam.BABTTS_PARAM_PAUSESEMICOLON,
		PAUSECOMMA = (int)BabTtsParam.BABTTS_PARAM_PAUSECOMMA,
		PAUSEBRACKET = (int)BabTtsParam.BABTTS_PARAM_PAUSEBRACKET,
		PAUSESPELL = (int)BabTtsParam.BABTTS_PARAM_PAUSESPELL,
	};

	/// <summary>
	/// Ids are fixed and not contiguous: 6 to 8 and 14 have no member, so a loop from 1 to 29 meets
	/// unnamed values. The five ids from 19 to 23 back BabTtsPauseType.
	/// </summary>
	public enum BabTtsParam
	{
		[Description("Voice")]						BABTTS_PARAM_VOICE = 1,					//!< Voice identification.
		[Description("Pitch")]						BABTTS_PARAM_PITCH = 2,					//!< Tone of the voice.
		[Description("Speed")]						BABTTS_PARAM_SPEED = 3,					//!< Rate of the speech.
		[Description("WaveFormat")]					BABTTS_PARAM_WAVEFORMAT = 4,			//!< Type of sample encoding.
		[Description("Volume")]						BABTTS_PARAM_VOLUME = 5,				//!< Volume of the speech.
		[Description("MaxPitch")]					BABTTS_PARAM_MAXPITCH = 9,				//!< For internal use only.
		[Description("MinPitch")]					BABTTS_PARAM_MINPITCH = 10,				//!< For internal use only.
		[Description("VolumeRatio")]				BABTTS_PARAM_VOLUMERATIO = 11,			//!< For internal use only.
		[Description("CBInstance")]					BABTTS_PARAM_CBINSTANCE = 12,			//!< For internal use only.
		[Description("LeadingSilence")]				BABTTS_PARAM_LEADINGSILENCE = 13,		//!< Leading silence in the sample.
		[Description("TrailingSilence")]			BABTTS_PARAM_TRAILINGSILENCE = 15,		//!< Trailing silence in the sample.
		[Description("Device")]						BABTTS_PARAM_DEVICE = 16,				//!< For internal use only.
		[Description("MsgMask")]					BABTTS_PARAM_MSGMASK = 17,				//!< For internal use only.
		[Description("ReadingMode")]				BABTTS_PARAM_READINGMODE = 18,			//!< Reading char / word / sentence.
		[Description("PausePunct")]					BABTTS_PARAM_PAUSEPUNCT = 19,			//!< Punctuation pause value.
		[Description("PauseSemicolon")]				BABTTS_PARAM_PAUSESEMICOLON = 20,		//!< Semi-colon pause value.
		[Description("PauseComma")]					BABTTS_PARAM_PAUSECOMMA = 21,			//!< Comma pause value.
		[Description("PauseBracket")]				BABTTS_PARAM_PAUSEBRACKET = 22,			//!< Bracket pause value.
		[Description("PauseSpell")]					BABTTS_PARAM_PAUSESPELL = 23,			//!< For internal use only.
		[Description("UseFilter")]					BABTTS_PARAM_USEFILTER = 24,			//!< For internal use only.
		[Description("FilterValue1")]				BABTTS_PARAM_FILTERVALUE1 = 25,			//!< For internal use only.
		[Description("FilterValue2")]				BABTTS_PARAM_FILTERVALUE2 = 26,			//!< For internal use only.
		[Description("FilterValue3")]				BABTTS_PARAM_FILTERVALUE3 = 27,			//!< For internal use only.
		[Description("FilterValue4")]				BABTTS_PARAM_FILTERVALUE4 = 28,			//!< For internal use only.
		[Description("VocalTract")]					BABTTS_PARAM_VOCALTRACT = 29			//!< For internal use only.
	};

	/// <summary>
	/// All four parameters are 32 bits wide and only the last is signed, so a method bound to this
	/// delegate must match that exact shape and return an int.
	/// </summary>
	internal delegate int delCallback(uint inst, uint msg, uint w, int l);

	/// <summary>
	/// Event bits are sparse (0 to 4, 6, 24 and 31), which leaves bit 5 and bits 7 to 23 unnamed.
	/// </summary>
	[Flags]
	public enum BabTtsMsgMask
	{
		[Description("Word")]		BABTTS_EVENT_WORD			= (1 << 0),				//!< For internal use only.
		[Description("Sentence")]	BABTTS_EVENT_SENTENCE		= (1 << 1),				//!< For internal use only.
		[Description("Usermark")]	BABTTS_EVENT_USERMRK		= (1 << 2),				//!< For internal use only.
		[Description("TextBegin")]	BABTTS_EVENT_TEXTBEGIN		= (1 << 3),				//!< For internal use only.
		[Description("Volume")]		BABTTS_EVENT_VOLUME			= (1 << 4),				//!< For internal use only.
		[Description("TextEnd")]	BABTTS_EVENT_TEXTEND		= (1 << 6),				//!< For internal use only.
		BABTTS_EVENT_RESERVED1		= (1 << 24),			//!< For internal use only.
		/// <summary>
		/// 1 &lt;&lt; 31 sets the sign bit, so this member is int.MinValue, -2147483648, and any
		/// mask that includes it is negative; for example, word plus phone is -2147483647.
		/// </summary>
		[Description("Phone")]		BABTTS_EVENT_PHONE			= unchecked((int)(1 << 31))			//!< For internal use only.
	}


	/// <summary>
	/// Values equal the READ_* bits of the three flag enums, so a mode can be ORed in by casting:
	/// (BabTtsSpeakFlags)(int)BabTtsReadingMode.BABTTS_READ_WORD is BABTTS_READ_WORD, 8388608. The
	/// enum lacks [Flags], so a combination of modes prints as a number.
	/// </summary>
	public enum BabTtsReadingMode
	{
		[Description("Default")]	BABTTS_READ_DEFAULT	= 0,									//!< By default the text to speak is read. Do not change the corresponding reading mode value.
		[Description("Text")]		BABTTS_READ_TEXT	= (1 << 22),							//!< The text to speak is read.
		[Description("Word")]		BABTTS_READ_WORD	= (1 << 23),							//!< By word the text to speak is read.
		[Description("Letter")]		BABTTS_READ_LETTER	= (1 << 24),							//!< By character the text to speak is read..
	};

	/// <summary>
	/// Features use bits 0 to 3 and then 5 and 6, with bit 4 unused. PHONETIC is therefore 32 and
	/// NETWORK 64, and a set holding all six features is 111.
	/// </summary>
	[Flags]
	public enum LicFeatures
	{
		LIC_FEAT_SAPI4			= (1 << 0),							//!<Sapi4 interfaces
		LIC_FEAT_SAPI5			= (1 << 1),							//!<Sapi5 interfaces
		LIC_FEAT_REALTIME		= (1 << 2),							//!<Realtime functions
		LIC_FEAT_BUFFER			= (1 << 3),							//!<Buffer functions
		LIC_FEAT_PHONETIC		= (1 << 5),
		LIC_FEAT_NETWORK		= (1 << 6)
	};

	/// <summary>
	/// Values are distinct bits (1, 2, 4 and 64) but the enum is not [Flags], and bits 3 to 5 have
	/// no name.
	/// </summary>
	public enum LicRight
	{
		LIC_RIGHT_NOLIC			= (1 << 0),							//!<no license
		LIC_RIGHT_COM			= (1 << 1),							//!<commercial (retail license becomes commercial when validated)
		LIC_RIGHT_EVAL			= (1 << 2),						//!<evaluation (no limitation yet)
		LIC_RIGHT_UNAVAILABLE	= (1 << 6)							//!<unavailable
	};

	/// <summary>
	/// This is a plain sequence, not a bit set, with 4 and 5 unused, so USB is 6 rather than the
	/// next number after 3.
	/// </summary>
	public enum LicType
	{
		LIC_TYPE_NONE				= 0,							//!<no license
		LIC_TYPE_SOFT				= 1,							//!<soft licensr
		LIC_TYPE_DONGLE				= 2,							//!<hardware dongle
		LIC_TYPE_BUNDLING			= 3,							//!<bundling library
		LIC_TYPE_USB					= 6							//!<usb key
	};
}
