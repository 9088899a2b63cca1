/*
 * Exposes one Microsoft.VisualBasic.Devices.Computer, created once when the type initializes and
 * returned to every caller through Computer.
 */
using System.Diagnostics;
using Microsoft.VisualBasic;

namespace NVROutput4.My
{
	[global::Microsoft.VisualBasic.CompilerServices.StandardModule, HideModuleName]
	internal sealed class MyProject
	{
		private static readonly global::Microsoft.VisualBasic.Devices.Computer m_Computer = new global::Microsoft.VisualBasic.Devices.Computer();

		internal static global::Microsoft.VisualBasic.Devices.Computer Computer
		{
			[DebuggerHidden]
			get
			{
				return m_Computer;
			}
		}
	}
}
