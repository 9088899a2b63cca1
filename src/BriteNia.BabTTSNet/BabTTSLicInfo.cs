/*
 * Plain licence status record; the channel counts are signed while dwRemainingDays is unsigned, so
 * comparing them needs a cast.
 */
using System;

namespace BriteNia.BabTTSNet
{
	public class BABTTSLICINFO
	{
		public LicRight Right;
		public LicType Type;
		public int dwMaxChannels;
		public int dwCurrentChannels;
		public LicFeatures dwFeatures;
		public uint dwRemainingDays;
	}
}
