/*
 * Wraps one native dictionary handle of a BabTTS engine. Each operation reads the handle from a
 * small unmanaged cell and forwards it to the matching BabTTS method. Most operations also record
 * the returned code in LastError. Dispose frees the cell.
 */
using System;
using System.Runtime.InteropServices;

namespace BriteNia.BabTTSNet
{
	public partial class BabDictionary : IDisposable
	{
		/// <summary>
		/// Points to an unmanaged block one pointer wide that holds the native dictionary handle.
		/// Every member dereferences it, so it must not be used after FreeHandle.
		/// </summary>
		private unsafe TTSWrap* m_dicohandle;
		private BabTTS m_babtts;
		private unsafe void* m_tts;
		private BabTtsError m_lasterror;
		public unsafe BabDictionary(BabTTS pBabTTS, void* pbabtts, void* dicohandle)
		{
			m_tts = pbabtts;
			m_babtts = pBabTTS;
			// Allocated with AllocHGlobal, so it is freed only through FreeHandle, which
			// Dispose(true) calls.
			TTSWrap* wrap = (TTSWrap*)Marshal.AllocHGlobal(sizeof(void*)).ToPointer();
			m_dicohandle = wrap;
			*(void**)m_dicohandle = dicohandle;
			m_lasterror = BabTtsError.E_BABTTS_NOERROR;
		}
		private unsafe void FreeHandle()
		{
			Marshal.FreeHGlobal(new IntPtr(m_dicohandle));
			m_dicohandle = null;
		}
		/// <summary>
		/// Unlike the other operations, Unload does not update LastError.
		/// </summary>
		public unsafe BabTtsError Unload()
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_babtts.DictUnload(handle);
		}
		public unsafe BabTtsError Save(string filename)
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_lasterror = this.m_babtts.DictSave(handle, filename);
		}
		public unsafe BabTtsError Save()
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_lasterror = this.m_babtts.DictSave(handle);
		}
		public unsafe BabTtsError SetPassword(string Str1, string Str2)
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_lasterror = this.m_babtts.DictSetPassword(handle, Str1, Str2);
		}
		public unsafe BabTtsError AddWord(string word, string transcription, BabTtsWordType wordtype)
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_lasterror = this.m_babtts.DictAddWord(handle, word, transcription, wordtype);
		}
		public unsafe BabTtsError RemoveWord(string word)
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_lasterror = this.m_babtts.DictRemoveWord(handle, word);
		}
		public unsafe BabTtsError GetWordTrans(string word, out string transcription, out BabTtsWordType wordtype)
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_lasterror = this.m_babtts.DictGetWordTrans(handle, word, out transcription, out wordtype);
		}
		public unsafe int NumEntries
		{
			get
			{
				void* handle = *(void**)this.m_dicohandle;
				return this.m_babtts.DictGetNumEntries(handle);
			}
		}
		/// <summary>
		/// Holds the code from the last Save, SetPassword, AddWord, RemoveWord, GetWordTrans,
		/// GetEntry or Enabled call. Unload and the property reads leave it unchanged.
		/// </summary>
		public BabTtsError LastError
		{
			get
			{
				return this.m_lasterror;
			}
		}
		public unsafe int IsModified
		{
			get
			{
				void* handle = *(void**)this.m_dicohandle;
				return this.m_babtts.DictIsModified(handle);
			}
		}
		/// <summary>
		/// Write-only: true calls DictEnable and false calls DictDisable, and either result goes
		/// into LastError.
		/// </summary>
		public unsafe bool Enabled
		{
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				if (value == true)
				{
					void* handle = *(void**)this.m_dicohandle;
					this.m_lasterror = this.m_babtts.DictEnable(handle);
				}
				else
				{
					void* handle = *(void**)this.m_dicohandle;
					this.m_lasterror = this.m_babtts.DictDisable(handle);
				}
			}
		}
		public BABTTSDICTINFO Info
		{
			get
			{
				// GetInfo receives a null reference and is left to fill it by ref; whatever it
				// leaves is returned.
				BABTTSDICTINFO result = null;
				this.GetInfo(ref result);
				return result;
			}
			set
			{
				this.SetInfo(value);
			}
		}
		/// <summary>
		/// A new entries view is made on each read, and its count is taken from the engine at that
		/// moment.
		/// </summary>
		public BabDictionaryEntries Entries
		{
			get
			{
				return new BabDictionaryEntries(this);
			}
		}
		/// <summary>
		/// Used by the entries indexer; the index is passed to the engine as given.
		/// </summary>
		internal unsafe BabTtsError GetEntry(uint dwIndex, ref string word)
		{
			void* handle = *(void**)this.m_dicohandle;
			return this.m_lasterror = this.m_babtts.DictGetEntry(handle, dwIndex, out word);
		}
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.FreeHandle();
			}
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
