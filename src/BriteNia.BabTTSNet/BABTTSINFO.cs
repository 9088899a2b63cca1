/*
 * Holds a voice instance's description as public fields; BabTTS.InstanceInfo and GetCodePage
 * create one, pass it to GetInstanceInfo, and GetCodePage reads only dwCodePage.
 */
using System;

namespace BriteNia.BabTTSNet
{
	public class BABTTSINFO
	{
		public string Name;
		public string Speaker;
		public string Language;
		public string Version;
		public BabTtsSamplingRate Freq;
		public BabTtsType Type;
		public BabTtsSynth Synth;
		public BabTtsGender Gender;
		public BabTtsAge Age;
		public string Dialect;
		public string Style;
		public uint dwCodePage;
		public uint dwCharset;
		public uint dwSpeed;
		public ushort wLangID;
	}
}
