/*
 * Wraps a creatable COM class with calls that load from an ADODB connection, return array-like
 * results as VARIANTs, look up an int by name, and test or remove int keys. Keys and names are
 * passed by reference, so after a call the caller's variable holds whatever the COM object wrote
 * back.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [ComImport(), ClassInterface(ClassInterfaceType.None), Guid("0E753090-29A8-467C-9063-79CADCE7C761"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CMqDtsTableCollectionClass : _CMqDtsTableCollection, CMqDtsTableCollection
    {
        /// <summary>
        /// The VARIANT result is converted to object, so the caller must check or cast the runtime
        /// type rather than assume a collection.
        /// </summary>
        [DispId(0x60030002)]
        [return: MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern object ItemsArray();

        [return: MarshalAs(UnmanagedType.Struct, SafeArraySubType = VarEnum.VT_VARIANT)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030003)]
        public new virtual extern object Keys();

        /// <summary>
        /// lngKey is ref [In, Out], so the caller's int may be changed on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030004)]
        public new virtual extern void Remove([In, Out] ref int lngKey);

        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern void RemoveAll();

        /// <summary>
        /// strDtsTblCollTableName defaults to "tblDtsTables", so Load(ref cn) passes that name. The
        /// connection is ref, so cn may refer to a different Connection afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(0x60030006)]
        public new virtual extern void Load([In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnDtsTables, [In, Optional, DefaultParameterValue("tblDtsTables"), MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] string strDtsTblCollTableName);

        /// <summary>
        /// The int result comes from the COM object, and strTableName may be rewritten on return.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern int GetTableId([In, Out, MarshalAs(UnmanagedType.BStr, SafeArraySubType = VarEnum.VT_BSTR)] ref string strTableName);

        /// <summary>
        /// The VARIANT_BOOL result maps zero to false and any other value to true, and lngKey may
        /// be changed on return.
        /// </summary>
        [return: MarshalAs(UnmanagedType.VariantBool, SafeArraySubType = VarEnum.VT_BOOL)]
        [DispId(0x6003000A)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public new virtual extern bool Exists([In, Out] ref int lngKey);
    }
}
