/*
 * Enumerable COM collection of SAPI object tokens; Count gives its size and Item, the default
 * member with dispatch id 0, returns the token at an index.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
    [ComImport]
    [Guid("9285B776-2E7B-4BC0-B53E-580EB6FA967F")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface ISpeechObjectTokens : IEnumerable
    {
        [DispId(1)]
        int Count { [DispId(1)] get; }

        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        SpObjectToken Item([In] int Index);
    }
}
