/*
 * Read-only string property. The COM getter returns a BSTR that interop converts to a managed
 * string.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [DispId(1745027131)]
        string DataFilesLocation { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027131)][return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
