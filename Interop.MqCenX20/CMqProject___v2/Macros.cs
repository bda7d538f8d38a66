/*
 * Read-write property holding a CMqMacroCollection interface. The getter and setter share one
 * dispatch ID, and the setter passes the new collection inward only.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [DispId(1745027129)]
        MqSQL10.CMqMacroCollection Macros { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027129)][return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027129)][param: In, MarshalAs(UnmanagedType.Interface)]set; }
    }
}
