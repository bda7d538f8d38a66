/*
 * Declares a hidden COM interface with the same methods and DispIds as the collection class, plus
 * a get-only int indexer returning CMqDtsTable and a get-only Count. It has no InterfaceType
 * attribute, so the runtime treats it as dual: calls can go through vtable slots as well as
 * through the DispIds.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport(), TypeLibType(TypeLibTypeFlags.FHidden), Guid("E8C8E181-F0AA-11D4-9773-0001032347A0")]
    public interface CMqDtsTableCollection___v0
    {
        /// <summary>
        /// Declaration order sets the vtable slot of each member. Inserting, removing or reordering
        /// members makes calls land on the wrong COM method.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030002)]
        [return: MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)]
        object ItemsArray();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)]
        [DispId(0x60030003)]
        object Keys();

        /// <summary>
        /// The key is passed by value, so the [In, Out] attribute still leaves the caller's
        /// variable as it was; the returned object is marshalled as the CMqDtsTable interface.
        /// </summary>
        [DispId(0x68030001)]
        CMqDtsTable this[[In, Out] int lngKey] { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(0x68030001)][return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Count is read-only here, and each read is a fresh call to the COM object.
        /// </summary>
        [DispId(0x68030000)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(0x68030000)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030004)]
        void Remove([In, Out] ref int lngKey);

        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void RemoveAll();

        /// <summary>
        /// As in the class, omitting the table name passes "tblDtsTables", and the connection
        /// variable may be replaced on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030006)]
        void Load([In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnDtsTables, [In, Optional, DefaultParameterValue("tblDtsTables"), MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strDtsTblCollTableName);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030009)]
        int GetTableId([In, Out, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] ref string strTableName);

        /// <summary>
        /// lngKey is ref, so the call may change the caller's int while it reports the result as a
        /// VARIANT_BOOL.
        /// </summary>
        [DispId(0x6003000A)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        bool Exists([In, Out] ref int lngKey);
    }
}
