/*
 * Read-only bool property, forwarded to the COM object under dispatch ID 1745027076, with no
 * setter.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [DispId(1745027076)]
        bool MinorVersionChanged { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027076)]get; }
    }
}
