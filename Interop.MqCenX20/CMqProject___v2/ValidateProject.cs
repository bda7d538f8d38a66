/*
 * Declares a COM method that returns a bool. Both arguments are optional and in/out by reference,
 * and fServerFiles defaults to true when omitted.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809370)]
        bool ValidateProject([In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects, [In, Out, Optional, DefaultParameterValue(true)] ref bool fServerFiles);
    }
}
