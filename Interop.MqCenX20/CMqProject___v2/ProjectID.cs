/*
 * Read-write integer property. The getter and setter share dispatch ID 1745027082, and the setter
 * passes its value inward only.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [DispId(1745027082)]
        int ProjectID { [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027082)]get; [MethodImpl(MethodImplOptions.InternalCall)][DispId(1745027082)][param: In]set; }
    }
}
