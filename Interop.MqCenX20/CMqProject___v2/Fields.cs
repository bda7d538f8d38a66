/*
 * Read-only property. Its getter returns a CMqFieldCollection interface from the COM object, and
 * no setter is declared.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [DispId(1745027073)]
        MqDBTools404.CMqFieldCollection Fields { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027073)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
