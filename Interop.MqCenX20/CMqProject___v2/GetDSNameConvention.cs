/*
 * Declares a COM method that returns a string. The data-store type and the optional file-extension
 * flag are both in/out by reference, so the callee may overwrite them.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809371)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDSNameConvention([In, Out]ref MqDBTools404.cenDataStoreType DataStoreType, [In, Out, Optional]ref bool fFileWithExtension);
    }
}
