/*
 * Carries an extended voice description as public fields only. It adds identity, engine,
 * language-code and path strings to what BABTTSINFO holds. Strings stay null and numbers stay zero
 * until something fills them.
 */
using System;

namespace BriteNia.BabTTSNet
{
	public class BABTTSINFO2
	{
		public uint dwStructSize;
		public uint dwStructVersion;
		public string Name;
		public string Speaker;
		public string Base;
		public string NlpEngine;
		public string Language;
		public string LanguageDisplay;
		public string DataVersion;
		public string NlpEngineVersion;
		public BabTtsSamplingRate Freq;
		public BabTtsType Type;
		public BabTtsSynth Synth;
		public BabTtsGender Gender;
		public BabTtsAge Age;
		public string LanguageCode;
		public string LanguageISOCode;
		public string Dialect;
		public ushort wLangID;
		public uint dwCodePage;
		public string Style;
		public uint dwSpeed;
		public string Path;
		public string LanguagePath;
	}
}
