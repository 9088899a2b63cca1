/*
 * Four unsigned fields passed to the word, sentence and text-begin handlers; each one defaults to
 * zero.
 */
namespace BriteNia.BabTTSNet
{
	public class BABTTSUNITINFO
	{
		public uint dwPos;
		public uint dwLength;
		public uint dwTimeStamp;
		public uint dwDuration;
	}
}
