/*
 * COM interop view of a SAPI object token, exposing its identifier, a description for a locale (0
 * by default) and lookup of a named attribute.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SpeechLib
{
    [ComImport]
    [Guid("C74A3ADC-B727-4500-A84A-B526721C8B8C")]
    [TypeIdentifier]
    public interface ISpeechObjectToken
    {
        [DispId(1)]
        string Id { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1)] get; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDescription([In] int Locale = 0);

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAttribute([In][MarshalAs(UnmanagedType.BStr)] string AttributeName);
    }
}
