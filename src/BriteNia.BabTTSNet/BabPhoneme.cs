/*
 * Holds one phoneme entry as values that are set only in the constructor and exposed through
 * read-only properties, so an instance never changes after it is created.
 */
using System;
using System.Runtime.InteropServices;

namespace BriteNia.BabTTSNet
{
	public class BabPhoneme : IDisposable
	{
		private int m_dwID;
		private string m_szEngine;
		private char m_cIPA;
		private string m_szExample;
		/// <summary>
		/// cIPA is marshalled as an unsigned 16-bit value, so it holds exactly one UTF-16 code
		/// unit.
		/// </summary>
		public BabPhoneme(int ID, string engine, [MarshalAs(UnmanagedType.U2)] char cIPA, string example)
		{
			m_dwID = ID;
			m_szEngine = engine;
			m_cIPA = cIPA;
			m_szExample = example;
		}
		public int dwID
		{
			get
			{
				return m_dwID;
			}
		}
		public string szEngine
		{
			get
			{
				return m_szEngine;
			}
		}
		public char cIPA
		{
			[return: MarshalAs(UnmanagedType.U2)]
			get
			{
				return m_cIPA;
			}
		}
		public string szExample
		{
			get
			{
				return m_szExample;
			}
		}
		/// <summary>
		/// Does nothing for either argument, so calling Dispose() only suppresses finalization.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
