/*
 * Declares a COM method that returns an int. The table name and the ADODB connection are passed
 * in/out by reference, so either may be replaced on return.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809385)]
        int GetSourceDSType([In, Out, MarshalAs(UnmanagedType.BStr)]ref string strTableName, [In, Out, MarshalAs(UnmanagedType.Interface)]ref ADODB.Connection cnAttachedTablesToVerify);
    }
}
