/*
 * Bundles a phoneme's numeric fields with a mouth reference that stays null until assigned;
 * PhoneHandler receives it.
 */
namespace BriteNia.BabTTSNet
{
	public class BABTTSPHONEINFO
	{
		public uint dwPhoneme;
		public uint dwDuration;
		public uint dwViseme;
		public BABTTSMOUTH mouth;
	}
}
