/*
 * Declares a COM method that returns a bool. It takes an ADODB connection by reference, which the
 * callee may replace.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809374)]
        bool InUse([In, Out, MarshalAs(UnmanagedType.Interface)]ref ADODB.Connection cnLicenseUsage);
    }
}
