/*
 * Declares a hidden COM interface that mirrors the dispatch-ID members of CMqRecordsMgrClass. Each
 * member here has the same DispId, name and parameter marshaling as the matching member in that
 * class. ComImport with the GUID lets the runtime query the COM object for this interface, and
 * FHidden marks it as hidden in type-library browsers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    [Guid("E8C8E182-F0AA-11D4-9773-0001032347A0")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface CMqRecordsMgr___v0
    {
        /// <summary>
        /// Casting a COM object reference to this interface makes the runtime call QueryInterface
        /// with the GUID above. If the object does not support it, the cast throws
        /// InvalidCastException.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool Initialize([In][Out][MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStoreCollection datDatastores, [In][Out][MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqFieldCollection fldFieldCollection, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strProjectName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strProjectDataFilesLocation);

        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetParseSettings([In][Out][Optional][DefaultParameterValue(";")][MarshalAs(UnmanagedType.BStr)] ref string strFldDelimiter, [In][Out][Optional][DefaultParameterValue("=")][MarshalAs(UnmanagedType.BStr)] ref string strFldValueDelimiter);

        /// <summary>
        /// Because the interface is ComImport, C# lets callers pass these ref arguments without the
        /// ref keyword. A temporary then carries any value the COM side writes back, and the
        /// in-only flag defaults to false.
        /// </summary>
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int Add([In][Out][Optional][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);

        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool Update([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out] ref int lngRecordID, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);

        [DispId(0x60030008)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool CancelNewRecord([In][Out] ref int lngRecordID);

        /// <summary>
        /// The condition value is marshaled as a VARIANT. Both leading arguments are ref and may be
        /// changed by the call.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetInfo([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldNames, [In][Optional][MarshalAs(UnmanagedType.BStr)] string strConditionFieldName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object varConditionValue);

        [DispId(0x6003000a)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string URLEncode([In][Out][MarshalAs(UnmanagedType.BStr)] ref string str);

        [DispId(0x6003000b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string URLDecode([In][Out][MarshalAs(UnmanagedType.BStr)] ref string str);

        [DispId(0x6003001b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool CreateHistoryRecord([In][Out] ref int lngDtsRecordID);

        [DispId(0x60030020)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int AddAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);

        /// <summary>
        /// This has the same shape as AddAttachment, but the third string is named
        /// strAttachmentPath. Both return an int from the COM side.
        /// </summary>
        [DispId(0x60030021)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int RemoveAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strAttachmentPath, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);
    }
}
