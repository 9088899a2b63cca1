/*
 * Exposes the entries of one BabDictionary as a zero-based enumerable of word strings. The count
 * and each entry are fetched from the dictionary on every access.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace BriteNia.BabTTSNet
{
	public class BabDictionaryEntries : IEnumerable, IDisposable
	{
		/// <summary>
		/// Zero-based: it starts at -1 and, on each step, checks against Count read again, so
		/// entries added or removed during a loop change where it stops.
		/// </summary>
		public class MyEnumerator : IEnumerator
		{
			private int nIndex;
			private BabDictionaryEntries collection;
			public MyEnumerator(BabDictionaryEntries coll)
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
				return nIndex < collection.Count;
			}
			public virtual object Current
			{
				get
				{
					if (nIndex >= 0)
					{
						if (nIndex < collection.Count)
						{
							return collection[nIndex];
						}
					}
					throw new InvalidOperationException();
				}
			}
		}
		/// <summary>
		/// A count captured at construction; Count reads NumEntries live instead.
		/// </summary>
		private int nItems;
		private BabDictionary m_dico;
		public BabDictionaryEntries(BabDictionary dico)
		{
			m_dico = dico;
			nItems = dico.NumEntries;
		}
		/// <summary>
		/// The error code from GetEntry is not returned here; it is only recorded in the
		/// dictionary's LastError.
		/// </summary>
		public string this[int idx]
		{
			get
			{
				string str = null;
				m_dico.GetEntry((uint)idx, ref str);
				return str;
			}
		}
		public int Count
		{
			get
			{
				return m_dico.NumEntries;
			}
		}
		public virtual IEnumerator GetEnumerator()
		{
			return new BabDictionaryEntries.MyEnumerator(this);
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
