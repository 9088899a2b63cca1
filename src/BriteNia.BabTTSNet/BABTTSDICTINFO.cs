/*
 * Carries one dictionary's metadata as public fields with no logic; dwProperties holds a
 * combination of BabTtsDictProperties bit flags.
 */
using System;

namespace BriteNia.BabTTSNet
{
	public class BABTTSDICTINFO
	{
		public string Filename;
		public string Language;
		public string Version;
		public uint dwNumEntries;
		public uint dwRevision;
		public int tCreated;
		public int tModified;
		public BabTtsDictProperties dwProperties;
		public string Description;
		public string Diconame;
	}
}
