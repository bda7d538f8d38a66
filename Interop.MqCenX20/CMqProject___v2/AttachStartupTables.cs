/*
 * Declares a COM method that returns a bool. All four arguments are in/out by reference, so the
 * implementation may replace the caller's recovery-mode integer, both DAO databases and the
 * workspace.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace MqCenX20
{
    public partial interface CMqProject___v2
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809363)]
        bool AttachStartupTables([In, Out]ref int lngRecoveryMode, [In, Out, MarshalAs(UnmanagedType.Interface)]ref DAO.Database dbCensus, [In, Out, MarshalAs(UnmanagedType.Interface)]ref DAO.Database dbCenslib, [In, Out, MarshalAs(UnmanagedType.Interface)]ref DAO.Workspace wksClient);
    }
}
