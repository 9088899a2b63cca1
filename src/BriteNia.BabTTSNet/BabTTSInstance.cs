/*
 * Wraps one native text-to-speech engine instance and its loaded dictionaries, passing each call
 * on to BabTtsEngine. The constructor creates the engine handle and stores it in a small block of
 * unmanaged memory. Handle reads that block on every call, and DestroyInstance closes the handle
 * and frees the block, so it has to be the last call. Instance-level calls keep their result code
 * in m_lasterror. Per-dictionary calls take the raw dictionary pointer that get_Dictionary gives
 * to BabDictionary.
 */
using System;
using System.Runtime.InteropServices;
using BriteNia.BabTTSNet.Engine;

namespace BriteNia.BabTTSNet
{
	/// <summary>
	/// Holds the engine handle in memory from AllocHGlobal, which the garbage collector never
	/// moves, so m_tts can keep pointing at it.
	/// </summary>
	internal struct TTSWrap
	{
		public IntPtr handle;
	}

	public partial class BabTTS
	{
		public unsafe BabTTS()
		{
			IntPtr handle = BabTtsEngine.Create();
			// A zero handle means the engine could not be created. Throwing here, before
			// AllocHGlobal, leaves nothing allocated that would need freeing.
			if (handle == IntPtr.Zero)
			{
				throw new TTSCantCreateException();
			}
			this.m_tts = (TTSWrap*)Marshal.AllocHGlobal(sizeof(TTSWrap)).ToPointer();
			this.m_tts->handle = handle;
			m_voices = BabTtsEngine.EnumVoices();
			this.m_lasterror = BabTtsError.E_BABTTS_NOERROR;
		}
		/// <summary>
		/// Dereferences m_tts, so it is only usable between construction and DestroyInstance, which
		/// sets m_tts to null.
		/// </summary>
		private unsafe IntPtr Handle
		{
			get
			{
				return this.m_tts->handle;
			}
		}
		internal BabTtsError GetInstanceInfo(out BABTTSINFO info)
		{
			info = new BABTTSINFO();
			// The engine fills info in place, and the returned code is also kept in m_lasterror.
			return this.m_lasterror = BabTtsEngine.GetInstanceInfo(this.Handle, info);
		}
		internal unsafe void DestroyInstance()
		{
			// The null check turns a second call into a no-op. The native handle is closed before
			// the block that holds it is freed.
			if (this.m_tts != null)
			{
				BabTtsEngine.Close(this.m_tts->handle);
				Marshal.FreeHGlobal(new IntPtr(this.m_tts));
				this.m_tts = null;
			}
		}
		internal BabTtsError DictGetDefList(ref string list)
		{
			list = BabTtsEngine.DictGetDefList(this.Handle);
			// Always reports success; the list itself comes back through the ref parameter.
			return BabTtsError.E_BABTTS_NOERROR;
		}
		internal BabTtsError DictSetDefList(string list)
		{
			return BabTtsEngine.DictSetDefList(this.Handle, list);
		}
		internal int DictGetNumLoaded
		{
			get
			{
				return BabTtsEngine.DictGetNumLoaded(this.Handle);
			}
		}
		internal int DictGetMax
		{
			get
			{
				return BabTtsEngine.MaxDictionaries;
			}
		}
		internal BabTtsError DictLoad(out uint index, string filename)
		{
			return this.m_lasterror = BabTtsEngine.DictLoad(this.Handle, filename, out index);
		}
		internal unsafe BabDictionary get_Dictionary(uint index)
		{
			IntPtr dict = BabTtsEngine.DictGetHandle(this.Handle, index);
			// An index with no loaded dictionary gives a zero handle. The error is recorded and
			// null is returned instead of an object.
			if (dict == IntPtr.Zero)
			{
				this.m_lasterror = BabTtsError.E_BABTTS_NOTVALIDPARAMETER;
				return null;
			}
			return new BabDictionary(this, this.Handle.ToPointer(), dict.ToPointer());
		}
		internal BabTtsError DictSaveAll()
		{
			return this.m_lasterror = BabTtsEngine.DictSaveAll(this.Handle);
		}
		internal BabTtsError DictUnloadAll()
		{
			return this.m_lasterror = BabTtsEngine.DictUnloadAll(this.Handle);
		}
		internal unsafe BabTtsError DictUnload(void* dict)
		{
			return this.m_lasterror = BabTtsEngine.DictUnload(this.Handle, new IntPtr(dict));
		}
		/// <summary>
		/// From here down, the per-dictionary calls take the raw pointer and return the engine's
		/// code without storing it in m_lasterror.
		/// </summary>
		internal unsafe BabTtsError DictSave(void* dict, string filename)
		{
			return BabTtsEngine.DictSave(new IntPtr(dict), filename);
		}
		internal unsafe BabTtsError DictSave(void* dict)
		{
			return BabTtsEngine.DictSave(new IntPtr(dict));
		}
		internal unsafe BabTtsError DictSetPassword(void* dict, string oldPassword, string newPassword)
		{
			return BabTtsEngine.DictSetPassword(new IntPtr(dict), oldPassword, newPassword);
		}
		internal unsafe BabTtsError DictAddWord(void* dict, string word, string transcription, BabTtsWordType wordtype)
		{
			return BabTtsEngine.DictAddWord(new IntPtr(dict), word, transcription, wordtype);
		}
		internal unsafe BabTtsError DictRemoveWord(void* dict, string word)
		{
			return BabTtsEngine.DictRemoveWord(new IntPtr(dict), word);
		}
		internal unsafe BabTtsError DictGetWordTrans(void* dict, string word, out string transcription, out BabTtsWordType wordtype)
		{
			return BabTtsEngine.DictGetWordTrans(new IntPtr(dict), word, out transcription, out wordtype);
		}
		internal unsafe int DictGetNumEntries(void* dict)
		{
			return BabTtsEngine.DictGetNumEntries(new IntPtr(dict));
		}
		internal unsafe int DictIsModified(void* dict)
		{
			return BabTtsEngine.DictIsModified(new IntPtr(dict));
		}
		internal unsafe BabTtsError DictEnable(void* dict)
		{
			// Enable and disable use the same engine call and differ only in the flag passed.
			return BabTtsEngine.DictEnable(new IntPtr(dict), true);
		}
		internal unsafe BabTtsError DictDisable(void* dict)
		{
			return BabTtsEngine.DictEnable(new IntPtr(dict), false);
		}
		internal unsafe BabTtsError DictGetEntry(void* dict, uint index, out string word)
		{
			return BabTtsEngine.DictGetEntry(new IntPtr(dict), index, out word);
		}
	}

	public partial class BabDictionary
	{
		internal unsafe BabTtsError GetInfo(ref BABTTSDICTINFO info)
		{
			info = new BABTTSDICTINFO();
			// Reads the dictionary handle stored at m_dicohandle. The engine fills info in place,
			// and the code is kept in m_lasterror.
			return this.m_lasterror = BabTtsEngine.DictGetInfo(new IntPtr(*(void**)this.m_dicohandle), info);
		}
		internal unsafe BabTtsError SetInfo(BABTTSDICTINFO info)
		{
			return this.m_lasterror = BabTtsEngine.DictSetInfo(new IntPtr(*(void**)this.m_dicohandle), info);
		}
	}
}
