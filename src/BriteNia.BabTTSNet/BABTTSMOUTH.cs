/*
 * Describes one mouth shape as eight byte fields, each limited to 0 to 255; BABTTSPHONEINFO
 * carries one of these.
 */
namespace BriteNia.BabTTSNet
{
	public class BABTTSMOUTH
	{
		public byte bMouthHeight;
		public byte bMouthWidth;
		public byte bMouthUpturn;
		public byte bJawOpen;
		public byte bTeethUpperVisible;
		public byte bTeethLowerVisible;
		public byte bTonguePosn;
		public byte bLipTension;
	}
}
