/*
 * Declares the enumerations used by the wrapper's records and calls. Several members carry
 * DescriptionAttribute text, which Helpers.GetEnumDescription reads for display and
 * Helpers.GetEnumValue matches to turn display text back into a value.
 */
using System;
using System.ComponentModel;

namespace BriteNia.BabTTSNet
{
	/// <summary>
	/// Each member is a distinct single bit, so values combine with |. For example, ENABLED | READ
	/// | WRITE is 1 + 2 + 4 = 7, and a mask or HasFlag tests one bit.
	/// </summary>
	[Flags]
	public enum BabTtsDictProperties
	{
		BABTTS_DICT_MODIFIED = 32,
		BABTTS_DICT_PASSWORD = 16,
		BABTTS_DICT_SYSTEM = 8,
		BABTTS_DICT_WRITE = 4,
		BABTTS_DICT_READ = 2,
		BABTTS_DICT_ENABLED = 1
	}
	public enum BabTtsFormat
	{
		/// <summary>
		/// GetEnumValue compares descriptions with exact, case-sensitive equality, so lookups must
		/// use these strings verbatim, including the µ character below.
		/// </summary>
		[Description("OKIADPCM")]
		BABTTS_FORMAT_OKI_ADPCM = 10,
		[Description("µ-law")]
		BABTTS_FORMAT_MULAW = 7,
		[Description("A-law")]
		BABTTS_FORMAT_ALAW = 6,
		[Description("PCM16")]
		BABTTS_FORMAT_PCM = 1,
		[Description("PCM8")]
		BABTTS_FORMAT_PCM8 = 0
	}
	public enum BabTtsDlg
	{
		[Description("Voice Manager")]
		BABTTS_DLG_VOICEMANAGER = 268435459,
		[Description("Lexicon Manager")]
		BABTTS_DLG_ALL_LEXICON = 268435458,
		[Description("Properties")]
		BABTTS_DLG_PROPERTIES = 3,
		[Description("Lexicon")]
		BABTTS_DLG_LEXICON = 2
	}
	/// <summary>
	/// Every E_ code is negative and every W_ code is positive, with E_BABTTS_NOERROR at zero, so a
	/// sign test tells the two groups apart.
	/// </summary>
	public enum BabTtsError
	{
		W_BABTTS_NOMOREDATA = 3,
		W_BABTTS_NOTFULLYPROCESSED = 2,
		W_BABTTS_NOTPROCESSED = 1,
		E_BABTTS_NOERROR = 0,
		E_BABTTS_NOMEM = -1,
		E_BABTTS_MEMFREE = -2,
		E_BABTTS_ISPLAYING = -3,
		E_BABTTS_SPEAKERROR = -4,
		E_BABTTS_WAVEOUTWRITE = -5,
		E_BABTTS_WAVEOUTNOTFREE = -6,
		E_BABTTS_PROCESSERROR = -7,
		E_BABTTS_REGISTRYERROR = -8,
		E_BABTTS_NOREGISTRY = -9,
		E_BABTTS_NOTVALIDPARAMETER = -10,
		E_BABTTS_THREADERROR = -11,
		E_BABTTS_NONLP = -12,
		E_BABTTS_INVALIDTAG = -13,
		E_BABTTS_FILEWRITE = -14,
		E_BABTTS_FILEOPEN = -15,
		E_BABTTS_BADPHO = -16,
		E_BABTTS_DICT_OPEN = -17,
		E_BABTTS_DICT_WRITE = -18,
		E_BABTTS_DICT_READ = -19,
		E_BABTTS_DICT_NOENTRY = -20,
		E_BABTTS_NOTIMPLEMENTED = -21,
		E_BABTTS_NODBA = -22,
		E_BABTTS_NODICT = -23,
		E_BABTTS_NOTVALIDLICENSE = -24,
		E_BABTTS_LIBNOTINITIALIZED = -25,
		E_BABTTS_DICT_BADVERSION = -26
	}
	public enum BabTtsGender
	{
		[Description("Male")]
		BABTTS_GENDER_MALE = 2,
		[Description("Female")]
		BABTTS_GENDER_FEMALE = 1,
		[Description("Neutral")]
		BABTTS_GENDER_NEUTRAL = 0
	}
	/// <summary>
	/// These values are not bit flags. An unlisted value such as (BabTtsAge)20 has "20" as its
	/// ToString, and GetEnumDescription returns that text.
	/// </summary>
	public enum BabTtsAge
	{
		[Description("Elderly")]
		BABTTS_ELDERLY = 70,
		[Description("Adult")]
		BABTTS_ADULT = 30,
		[Description("Adolescent")]
		BABTTS_ADOLESCENT = 14,
		[Description("Child")]
		BABTTS_CHILD = 6,
		[Description("Toddler")]
		BABTTS_TODDLER = 3,
		[Description("Baby")]
		BABTTS_BABY = 1
	}
}
