/*
 * COM interop view of a SAPI speech file stream: Format carries the audio format, Open binds the
 * stream to a file in the given mode, and Close releases it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
    [ComImport]
    [Guid("AF67F125-AB39-4E93-B4A2-CC2E66E182A7")]
    [TypeIdentifier]
    public interface ISpeechFileStream : ISpeechBaseStream
    {
        [DispId(1)]
        SpAudioFormat Format { [return: MarshalAs(UnmanagedType.Interface)] [DispId(1)] get; [param: In][param: MarshalAs(UnmanagedType.Interface)] [DispId(1)] set; }
        [DispId(100)]
        void Open([In][MarshalAs(UnmanagedType.BStr)] string FileName, [In] SpeechStreamFileMode FileMode = SpeechStreamFileMode.SSFMOpenForRead, [In] bool DoEvents = false);
        [DispId(101)]
        void Close();
    }
}
