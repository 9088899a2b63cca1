/*
 * COM interop view of a SAPI voice: a caller can take a token from the collection GetVoices
 * returns, assign it to Voice, point AudioOutputStream at a stream such as a file stream, set Rate
 * and Volume, then call Speak.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
    [ComImport]
    [Guid("269316D8-57BD-11D2-9EEE-00C04F797396")]
    [TypeIdentifier]
    public interface ISpeechVoice
    {
        [DispId(2)]
        SpObjectToken Voice { [return: MarshalAs(UnmanagedType.Interface)] [DispId(2)] get; [param: In][param: MarshalAs(UnmanagedType.Interface)] [DispId(2)] set; }

        [DispId(4)]
        ISpeechBaseStream AudioOutputStream { [return: MarshalAs(UnmanagedType.Interface)] [DispId(4)] get; [param: In][param: MarshalAs(UnmanagedType.Interface)] [DispId(4)] set; }

        /// <summary>
        /// Rate and Volume pass through as plain integers with no range check on this side.
        /// </summary>
        [DispId(5)]
        int Rate { [DispId(5)] get; [param: In][DispId(5)] set; }

        [DispId(6)]
        int Volume { [DispId(6)] get; [param: In][DispId(6)] set; }

        [DispId(7)]
        bool AllowAudioOutputFormatChangesOnNextSet { [DispId(7)] get; [param: In][DispId(7)] set; }

        [DispId(11)]
        int SynchronousSpeakTimeout { [DispId(11)] get; [param: In][DispId(11)] set; }

        /// <summary>
        /// Flags defaults to SVSFDefault, so a call that passes only the text uses the default
        /// speak behaviour.
        /// </summary>
        [DispId(12)]
        int Speak([In][MarshalAs(UnmanagedType.BStr)] string Text, [In] SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault);

        [DispId(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ISpeechObjectTokens GetVoices([In][MarshalAs(UnmanagedType.BStr)] string RequiredAttributes = "", [In][MarshalAs(UnmanagedType.BStr)] string OptionalAttributes = "");
    }
}
