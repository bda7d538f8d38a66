/*
 * Lets managed code use a COM record manager. ComImport and the class GUID make the runtime create
 * the COM object when this class is constructed. Every extern member marked InternalCall with the
 * Runtime code type forwards its call to that object and runs no managed code. Because the class
 * implements four interfaces, several methods appear in more than one form: three Initialize
 * overloads and several Add, Update and GetInfo overloads. The _IMqRecordsMgr members that are
 * implemented explicitly can be reached only through a reference of that interface type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    /// <summary>
    /// No managed state lives here, and each call crosses to the COM object. Strings marked BStr
    /// are converted to and from COM BSTRs on every call, and a failing HRESULT from the COM side
    /// surfaces as an exception from the runtime's COM marshaling.
    /// </summary>
    [Guid("D6B91A67-536F-49FB-9ABA-40DD9537857E")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class CMqRecordsMgrClass : _CMqRecordsMgr, CMqRecordsMgr, _IMqRecordsMgr, MqCenInt.IMqERecordsMgr
    {
        /// <summary>
        /// Every parameter is passed by reference in both directions, so after the call the
        /// caller's variables hold whatever the COM object left in them. The bool result is the COM
        /// method's own return value.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool Initialize([In][Out][MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStoreCollection datDatastores, [In][Out][MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqFieldCollection fldFieldCollection, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strProjectName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strProjectDataFilesLocation);

        /// <summary>
        /// When the caller leaves out the arguments, DefaultParameterValue supplies ";" and "=".
        /// Because both are ref, the COM side may also replace the caller's strings.
        /// </summary>
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool SetParseSettings([In][Out][Optional][DefaultParameterValue(";")][MarshalAs(UnmanagedType.BStr)] ref string strFldDelimiter, [In][Out][Optional][DefaultParameterValue("=")][MarshalAs(UnmanagedType.BStr)] ref string strFldValueDelimiter);

        /// <summary>
        /// The first two parameters are ref and optional, while the third is passed in only and
        /// defaults to false. The int result comes straight from the COM method.
        /// </summary>
        [DispId(0x60030005)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int Add([In][Out][Optional][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);

        /// <summary>
        /// This overload shares its dispatch ID with Update in CMqRecordsMgr___v0, and the
        /// six-parameter Update further down has no DispId. lngRecordID is ref, so the COM side can
        /// write back into the caller's variable.
        /// </summary>
        [DispId(0x60030006)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool Update([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out] ref int lngRecordID, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);

        [DispId(0x60030008)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool CancelNewRecord([In][Out] ref int lngRecordID);

        /// <summary>
        /// The last two parameters are in-only and optional. varConditionValue is marshaled as a
        /// COM VARIANT (UnmanagedType.Struct on object), so any value the runtime can convert to a
        /// VARIANT may be passed.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetInfo([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldNames, [In][Optional][MarshalAs(UnmanagedType.BStr)] string strConditionFieldName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object varConditionValue);

        /// <summary>
        /// The input goes by reference, so the caller's variable may change as well as the returned
        /// BSTR, which arrives as a new managed string.
        /// </summary>
        [DispId(0x6003000a)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string URLEncode([In][Out][MarshalAs(UnmanagedType.BStr)] ref string str);

        [DispId(0x6003000b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string URLDecode([In][Out][MarshalAs(UnmanagedType.BStr)] ref string str);

        [DispId(0x6003001b)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool CreateHistoryRecord([In][Out] ref int lngDtsRecordID);

        /// <summary>
        /// blnUrlDecode is optional and defaults to false. All four arguments are ref and may come
        /// back altered.
        /// </summary>
        [DispId(0x60030020)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int AddAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);

        [DispId(0x60030021)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int RemoveAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strAttachmentPath, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);

        /// <summary>
        /// This Initialize overload has no DispId and returns nothing, so a failed HRESULT shows up
        /// as an exception rather than a false result.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Initialize([In][Out][MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp objApp, [In][Out][MarshalAs(UnmanagedType.Interface)] ref MqCenX20.CMqProject objProject);

        /// <summary>
        /// Explicit implementations like this one keep the marshaling of the public versions but
        /// use their own parameter names, and they are callable only through an _IMqRecordsMgr
        /// reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern bool _IMqRecordsMgr.SetParseSettings([In][Out][Optional][DefaultParameterValue(";")][MarshalAs(UnmanagedType.BStr)] ref string strDelimiter, [In][Out][Optional][DefaultParameterValue("=")][MarshalAs(UnmanagedType.BStr)] ref string strEqualOperator);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern int _IMqRecordsMgr.Add([In][Out][Optional][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);

        /// <summary>
        /// In this six-parameter overload, the two in-only flags default to false. The last ref
        /// flag lets the COM side report a second result besides the bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool Update([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations, [In][Out] ref int lngRecordID, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode, [In][Optional][DefaultParameterValue(false)] bool blnConvertFieldValuesToUTF16ForSave, [In][Optional][DefaultParameterValue(false)] bool blnOnlyUpdateIfChanged, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnRecordUpdated);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern int _IMqRecordsMgr.AddAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern int _IMqRecordsMgr.RemoveAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern bool _IMqRecordsMgr.CancelNewRecord([In][Out] ref int lngRecordID);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string _IMqRecordsMgr.GetInfo([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldsName, [In][Optional][MarshalAs(UnmanagedType.BStr)] string strConditionFieldName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object varConditionValue);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string _IMqRecordsMgr.URLEncode([In][Out][MarshalAs(UnmanagedType.BStr)] ref string str);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        extern string _IMqRecordsMgr.URLDecode([In][Out][MarshalAs(UnmanagedType.BStr)] ref string str);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        extern bool _IMqRecordsMgr.CreateHistoryRecord([In][Out] ref int lngDtsRecordID);

        /// <summary>
        /// The get_ and set_ pair for FieldAliasTemplate is marked SpecialName and is called here
        /// as plain methods.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string get_FieldAliasTemplate();

        /// <summary>
        /// The setter takes its value by reference as a BSTR, so the caller's string may be changed
        /// by the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        public virtual extern void set_FieldAliasTemplate([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);

        /// <summary>
        /// lngRecordID is in-only while blnRecycle is by reference. Compare Delete below, which
        /// takes both by value so that callers can pass literals.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool DeleteRecord([In] int lngRecordID, [In][Out] ref bool blnRecycle);

        /// <summary>
        /// The three objects are passed as IDispatch, so the compiler accepts any object, and the
        /// COM side receives its dispatch interface. The enum crosses as its underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void Initialize([In][MarshalAs(UnmanagedType.IDispatch)] object objApp, [In][MarshalAs(UnmanagedType.IDispatch)] object objDataStores, [In][MarshalAs(UnmanagedType.IDispatch)] object objFieldCollection, [In] MqCenInt.cenRecordsMgrType lngRecordsMgrType);

        /// <summary>
        /// Unlike the ref-based Add, all arguments here are in-only. The separators default to ";"
        /// and "=" on every call instead of being set beforehand through SetParseSettings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int Add([In][Optional][MarshalAs(UnmanagedType.BStr)] string strRecordInformation, [In][Optional][DefaultParameterValue(";")][MarshalAs(UnmanagedType.BStr)] string strDelimiter, [In][Optional][DefaultParameterValue("=")][MarshalAs(UnmanagedType.BStr)] string strEqualOperator, [In][Optional] bool blnFutureUse);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool Update([In][MarshalAs(UnmanagedType.BStr)] string strRecordInformation, [In] int lngRecordID, [In][Optional][DefaultParameterValue(";")][MarshalAs(UnmanagedType.BStr)] string strDelimiter, [In][Optional][DefaultParameterValue("=")][MarshalAs(UnmanagedType.BStr)] string strEqualOperator, [In][Optional] bool blnFutureUse);

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool Delete([In] int lngRecordID, [In] bool blnRecycle);

        /// <summary>
        /// varConditionValues crosses as a VARIANT. lngRecordIDFound is optional and ref, so the
        /// COM side can hand back a second value along with the bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool RecordExists([In] int lngRecordID, [In][MarshalAs(UnmanagedType.BStr)] string strConditionFields, [In][MarshalAs(UnmanagedType.Struct)] object varConditionValues, [In][Out][Optional] ref int lngRecordIDFound);

        /// <summary>
        /// If strRecordInformation is left out, an empty string is sent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int Copy([In] int lngCopyFromID, [In][MarshalAs(UnmanagedType.BStr)] string strRecordInformation = "");

        /// <summary>
        /// The VARIANT result is converted to a managed object, so callers must cast it to the type
        /// they expect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetValueOfField([In] int lngRecordID, [In][MarshalAs(UnmanagedType.BStr)] string strFieldName);
        /// <summary>
        /// This Add overload differs from the others by its four in-only string parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern int Add([In] string strXmlRecord, [In] string strProject, [In] string strUser, [In] string strPassword);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern string GetInfo([In] int lngRecordID, [In] string strFieldNames, [In] string strProject, [In] string strUser, [In] string strPassword);
    }
}
