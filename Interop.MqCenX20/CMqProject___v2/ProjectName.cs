/*
 * Read-only string property. The getter is forwarded to the COM object, and its BSTR result is
 * marshalled as a string.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [DispId(1745027084)]
        string ProjectName { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027084)][return: MarshalAs(UnmanagedType.BStr)] get; }
    }
}
