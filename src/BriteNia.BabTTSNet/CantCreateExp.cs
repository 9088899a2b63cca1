/*
 * Exception with a fixed message and Source set to BabTTSNet; it takes no arguments, so no inner
 * exception can be attached.
 */
using System;

namespace BriteNia.BabTTSNet
{
	public class TTSCantCreateException : ApplicationException
	{
		public TTSCantCreateException() : base("Can't create instance of TTS")
		{
			Source = "BabTTSNet";
		}
	}
}
