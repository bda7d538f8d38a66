/*
 * Wraps a creatable COM class with one call that takes a table name and an ADODB connection, both
 * by reference. The COM object may replace either one, and the caller then sees the new value.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid("5CE12C00-EDC9-455B-B388-540355199BC2"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CMqDtsTableClass : _CMqDtsTable, CMqDtsTable
    {
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern void LoadDtsTable([In, Out, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] ref string strTableName, [In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnDef);
    }
}
