/*
 * Read-write property holding an IMqDataViewCol interface. The getter and setter share dispatch ID
 * 1745027130, and the setter passes the new interface inward only.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [DispId(1745027130)]
        MqCenInt.IMqDataViewCol DataViews { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027130)][return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027130)][param: In, MarshalAs(UnmanagedType.Interface)]set; }
    }
}
