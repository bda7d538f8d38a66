/*
 * Read-only indexer exposed under the name CenFilePath. It takes two optional bool arguments and
 * returns a BSTR-marshalled string, which C# callers read as project[a, b].
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [IndexerName("CenFilePath")]
        [DispId(1745027086)]
        string this[[In, Out, Optional]bool fServerCenFile, [In, Out, Optional]bool fCheckFileExists] { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027086)][return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
