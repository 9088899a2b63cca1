/*
 * Presents phonemes as an enumerable, zero-based collection backed by an array. Count, NumLoaded
 * and the enumerator all rely on nItems, which the constructor sets to 0.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BriteNia.BabTTSNet
{
	[Description("List of Phonemes")]
	public class BabPhonemes : IEnumerable, IDisposable
	{
		/// <summary>
		/// Zero-based, bounded by NumLoaded: with nItems at 0, the first MoveNext returns false,
		/// and reading Current throws InvalidOperationException.
		/// </summary>
		public class MyEnumerator : IEnumerator
		{
			private int nIndex;
			private BabPhonemes collection;
			public MyEnumerator(BabPhonemes coll)
			{
				collection = coll;
				nIndex = -1;
			}
			public virtual void Reset()
			{
				nIndex = -1;
			}
			[return: MarshalAs(UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				nIndex++;
				return nIndex < collection.NumLoaded;
			}
			public virtual object Current
			{
				get
				{
					if (nIndex >= 0)
					{
						if (nIndex < collection.NumLoaded)
						{
							return collection[nIndex];
						}
					}
					throw new InvalidOperationException();
				}
			}
		}
		private int nItems;
		private BabPhoneme[] m_phonemesList;
		private BabTTS m_tts;
		public BabPhonemes(BabTTS tts)
		{
			m_tts = tts;
			nItems = 0;
		}
		public int Count
		{
			get
			{
				return nItems;
			}
		}
		public int NumLoaded
		{
			get
			{
				return nItems;
			}
		}
		/// <summary>
		/// Reads the array directly, so an index outside it throws from the array access, not from
		/// a range check here.
		/// </summary>
		public BabPhoneme this[int idx]
		{
			get
			{
				return m_phonemesList[idx];
			}
		}
		public virtual IEnumerator GetEnumerator()
		{
			return new BabPhonemes.MyEnumerator(this);
		}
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
