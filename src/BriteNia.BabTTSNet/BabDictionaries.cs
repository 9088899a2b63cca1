/*
 * Wraps the loaded dictionaries of a BabTTS engine as an enumerable, 1-based collection. Counts
 * and items are read live from the engine, and Load and UnloadAll forward to it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace BriteNia.BabTTSNet
{
	[Description("List of Dictionaries")]
	public class BabDictionaries : IEnumerable, IDisposable
	{
		/// <summary>
		/// Indexes are 1-based: nIndex starts at 0, and the first MoveNext makes it 1. With 3
		/// loaded, it yields indexes 1, 2 and 3, then stops when nIndex reaches 4.
		/// </summary>
		public class MyEnumerator : IEnumerator
		{
			private int nIndex;
			private BabDictionaries collection;
			public MyEnumerator(BabDictionaries coll)
			{
				collection = coll;
				nIndex = 0;
			}
			public virtual void Reset()
			{
				nIndex = 0;
			}
			[return: MarshalAs(UnmanagedType.U1)]
			public virtual bool MoveNext()
			{
				nIndex++;
				return nIndex <= collection.NumLoaded;
			}
			public virtual object Current
			{
				get
				{
					if (nIndex >= 1)
					{
						if (nIndex <= collection.NumLoaded)
						{
							return collection[nIndex];
						}
					}
					throw new InvalidOperationException();
				}
			}
		}
		/// <summary>
		/// A snapshot refreshed by the constructor, Load and UnloadAll; Count and NumLoaded query
		/// the engine instead.
		/// </summary>
		private int nItems;
		private BabTTS m_tts;
		public BabDictionaries(BabTTS tts)
		{
			m_tts = tts;
			nItems = tts.DictGetNumLoaded;
		}
		[Description("Load a new dictionary")]
		public BabDictionary Load(string filename)
		{
			uint index;
			// Any error code gives null. On success, the dictionary at the new count is returned,
			// taking the newest as the last 1-based slot: loading into 2 existing ones returns
			// index 3.
			if (m_tts.DictLoad(out index, filename) != BabTtsError.E_BABTTS_NOERROR)
			{
				return null;
			}
			int numLoaded = m_tts.DictGetNumLoaded;
			nItems = numLoaded;
			return m_tts.get_Dictionary((uint)numLoaded);
		}
		[Description("Save all dictionaries")]
		public BabTtsError SaveAll()
		{
			return m_tts.DictSaveAll();
		}
		[Description("Unloads all dictionaries")]
		public BabTtsError UnloadAll()
		{
			BabTtsError result = m_tts.DictUnloadAll();
			nItems = m_tts.DictGetNumLoaded;
			return result;
		}
		public int Count
		{
			get
			{
				return NumLoaded;
			}
		}
		public int NumLoaded
		{
			get
			{
				return m_tts.DictGetNumLoaded;
			}
		}
		public int Max
		{
			get
			{
				return m_tts.DictGetMax;
			}
		}
		public BabDictionary this[int idx]
		{
			get
			{
				// The index goes to the engine unchanged as uint, so it is 1-based, as the
				// enumerator uses it.
				return m_tts.get_Dictionary((uint)idx);
			}
		}
		public virtual IEnumerator GetEnumerator()
		{
			return new BabDictionaries.MyEnumerator(this);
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
