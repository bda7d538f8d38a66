/*
 * Declares the managed COM bindings for an application object (IMqCenApp___v2), a creatable
 * records manager class (IMqRecordsMgrClass) and a records manager interface (IMqRecordsMgr___v0).
 * No member has a managed body: each one is an extern or interface slot that the runtime forwards
 * to the COM object, and the MarshalAs attributes set how each argument crosses the boundary.
 * Strings travel as BSTRs, VARIANT arguments are typed object, and sub-objects come back as
 * interface pointers. Because these types are ComImport, C# lets callers omit ref on arguments;
 * the compiler then passes a temporary, so anything the COM side writes back is lost.
 */
namespace MqCenX20
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// DefaultMember names ClientLocation as the default member for late-bound callers, even though
    /// it is declared below as a get_ method with a parameter rather than as a property.
    /// TypeLibType flag 0x10 is the hidden flag.
    /// </summary>
    [ComImport, DefaultMember("ClientLocation"), Guid("A0E36C9B-7CF3-4A38-9979-5F033E271C6A"), TypeLibType((short) 0x10)]
    public interface IMqCenApp___v2
    {
        /// <summary>
        /// User and Password have getters only, so credentials cannot be assigned here; OpenSession
        /// is the member on this interface that accepts them.
        /// </summary>
        [DispId(0x68100009)]
        string User { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68100009)] get; }
        [DispId(0x68100008)]
        string Password { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68100008)] get; }
        /// <summary>
        /// The return type is fully qualified because the collection type belongs to the
        /// MqDBTools404 namespace, not to MqCenX20.
        /// </summary>
        [DispId(0x68100007)]
        MqDBTools404.CMqDataStoreCollection DataStores { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68100007)] get; }
        [DispId(0x68100006)]
        string ServerLocation { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68100006)] get; }
        /// <summary>
        /// This is a parameterized property getter, which C# cannot declare as a property, so it is
        /// exposed as a plain method. The optional fFromRegistry is passed by reference, so a
        /// caller must pass its own variable to see any value written back.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68100005), MethodImpl(MethodImplOptions.InternalCall)]
        string get_ClientLocation([Out, In, Optional] ref bool fFromRegistry);
        [DispId(0x68100004)]
        CMqProjectCollection Projects { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x68100004), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68100003)]
        CMqFeatureCollection Features { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x68100003), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68100002)]
        string SystemDB { [DispId(0x68100002), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68100001)]
        string RegProfile { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x68100001)] get; }
        /// <summary>
        /// The project argument is marshaled as a VARIANT, so any COM-compatible value can be boxed
        /// into it. Both arguments are by reference and may be changed by the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6003000a)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CMqProject OpenProject([MarshalAs(UnmanagedType.Struct), Out, In] ref object project, [Out, In, Optional] ref bool fServerFiles);
        [DispId(0x68100000)]
        CMqProject CurrentProject { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68100000)] get; }
        /// <summary>
        /// Every argument is a by-reference BSTR or VARIANT. Callers that pass literals get
        /// temporaries, so any values the session call writes back are discarded.
        /// </summary>
        [DispId(0x6003000b), MethodImpl(MethodImplOptions.InternalCall)]
        bool OpenSession([MarshalAs(UnmanagedType.BStr), Out, In] ref string strUserName, [Out, In, MarshalAs(UnmanagedType.BStr)] ref string strPassword, [MarshalAs(UnmanagedType.Struct), In, Out] ref object SessionInfo, [MarshalAs(UnmanagedType.BStr), In, Out] ref string strRegistryProfile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000c)]
        void CloseSession();
        [DispId(0x6810000d)]
        CMqAuthenticator Authenticator { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6810000d)] get; }
        /// <summary>
        /// LicenseMgr has a setter as well as a getter, unlike the other object-valued properties
        /// here.
        /// </summary>
        [DispId(0x6810000e)]
        CMqLicenseMgr LicenseMgr
        {
            [DispId(0x6810000e)] [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(0x6810000e), MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.Interface), In]
            set;
        }
        /// <summary>
        /// Properties is typed object but marshaled as IDispatch, so its members can be reached
        /// only through late binding, for example dynamic or reflection.
        /// </summary>
        [DispId(0x6810000f)]
        object Properties
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)]
            [DispId(0x6810000f)]
            get;
            [DispId(0x6810000f), MethodImpl(MethodImplOptions.InternalCall)]
            [param: MarshalAs(UnmanagedType.IDispatch), In]
            set;
        }
    }

    /// <summary>
    /// ClassInterfaceType.None suppresses a generated class interface, so the members are reached
    /// through the implemented interfaces. Because the class is ComImport with a Guid, constructing
    /// it creates the COM object by that class ID; TypeLibType flag 2 marks it creatable.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType((short) 2), Guid("A9D9C9F5-13F1-11D5-9798-0001032347A0")]
    [ComImport]
    public class IMqRecordsMgrClass : _IMqRecordsMgr, IMqRecordsMgr
    {
        // Methods
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Initialize([MarshalAs(UnmanagedType.Interface), In, Out] ref _IMqCenApp objApp, [MarshalAs(UnmanagedType.Interface), In, Out] ref CMqProject objProject);
        /// <summary>
        /// When a caller omits either argument, the interop layer supplies the declared defaults,
        /// ";" for the delimiter and "=" for the equal operator.
        /// </summary>
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SetParseSettings([Out, In, Optional, DefaultParameterValue(";"), MarshalAs(UnmanagedType.BStr)] ref string strDelimiter, [In, Out, Optional, DefaultParameterValue("="), MarshalAs(UnmanagedType.BStr)] ref string strEqualOperator);
        /// <summary>
        /// blnConvertFieldValuesToUTF16ForSave is passed by value with a C# default of false. The
        /// two other arguments are optional by-reference values.
        /// </summary>
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Add([Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [Optional, In, Out, DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);
        /// <summary>
        /// blnRecordUpdated is by reference, so a caller who needs the updated flag must pass a
        /// real variable; an omitted or literal argument goes to a discarded temporary. The two
        /// by-value flags default to false.
        /// </summary>
        [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Update([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations, [In, Out] ref int lngRecordID, [Optional, In, Out, DefaultParameterValue(false)] ref bool blnUrlDecode, [Optional, In, DefaultParameterValue(false)] bool blnConvertFieldValuesToUTF16ForSave, [DefaultParameterValue(false), Optional, In] bool blnOnlyUpdateIfChanged, [In, Out, Optional, DefaultParameterValue(false)] ref bool blnRecordUpdated);
        [DispId(0x60030005), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int AddAttachment([In, Out] ref int lngRecordID, [MarshalAs(UnmanagedType.BStr), In, Out] ref string strFieldName, [MarshalAs(UnmanagedType.BStr), In, Out] ref string strRecordInformations, [Optional, DefaultParameterValue(false), In, Out] ref bool blnUrlDecode);
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int RemoveAttachment([In, Out] ref int lngRecordID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [MarshalAs(UnmanagedType.BStr), In, Out] ref string strRecordInformations, [DefaultParameterValue(false), Optional, In, Out] ref bool blnUrlDecode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030007)]
        public virtual extern bool CancelNewRecord([In, Out] ref int lngRecordID);
        /// <summary>
        /// The record ID and field names are by reference, while the optional condition field and
        /// condition value are by value. The value is marshaled as a VARIANT, so it accepts any
        /// COM-compatible type.
        /// </summary>
        [DispId(0x60030008), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetInfo([In, Out] ref int lngRecordID, [Out, In, MarshalAs(UnmanagedType.BStr)] ref string strFieldsName, [MarshalAs(UnmanagedType.BStr), In, Optional] string strConditionFieldName, [Optional, MarshalAs(UnmanagedType.Struct), In] object varConditionValue);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string URLEncode([Out, MarshalAs(UnmanagedType.BStr), In] ref string str);
        /// <summary>
        /// URLDecode and URLEncode share the same shape: one by-reference BSTR in and a BSTR result
        /// out.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6003000a), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string URLDecode([Out, MarshalAs(UnmanagedType.BStr), In] ref string str);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)]
        public virtual extern bool CreateHistoryRecord([In, Out] ref int lngDtsRecordID);
        /// <summary>
        /// FieldAliasTemplate is split into SpecialName get_ and set_ methods because its setter
        /// takes a by-reference BSTR, which a C# property setter cannot declare.
        /// </summary>
        [DispId(0x6810000c)] [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        public virtual extern string get_FieldAliasTemplate();
        [SpecialName, DispId(0x6810000c), MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void set_FieldAliasTemplate([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// Here the record ID is by value, unlike the other record methods, while blnRecycle stays
        /// by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000e)]
        public virtual extern bool DeleteRecord([In] int lngRecordID, [In, Out] ref bool blnRecycle);
        /// <summary>
        /// This Add overload and the GetInfo overload below carry no DispId and have no counterpart
        /// in IMqRecordsMgr___v0. They take the project and credentials with each call instead of
        /// relying on Initialize. A call with four strings binds here rather than to the
        /// optional-argument Add.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern int Add([In] string strXmlRecord, [In] string strProject, [In] string strUser, [In] string strPassword);
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern string GetInfo([In] int lngRecordID, [In] string strFieldNames, [In] string strProject, [In] string strUser, [In] string strPassword);
    }

    /// <summary>
    /// This hidden interface repeats the dispatched members of IMqRecordsMgrClass with the same
    /// DispIds, so a call through it reaches the same operations.
    /// </summary>
    [ComImport, Guid("A9D9C9F4-13F1-11D5-9798-0001032347A0"), TypeLibType((short) 0x10)]
    public interface IMqRecordsMgr___v0
    {
        /// <summary>
        /// Initialize is the only member of this interface that takes the application object and a
        /// project. Both are passed by reference as interface pointers.
        /// </summary>
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp objApp, [Out, In, MarshalAs(UnmanagedType.Interface)] ref CMqProject objProject);
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetParseSettings([DefaultParameterValue(";"), Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string strDelimiter, [In, Out, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("=")] ref string strEqualOperator);
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        int Add([Out, In, MarshalAs(UnmanagedType.BStr), Optional] ref string strRecordInformation, [Optional, DefaultParameterValue(false), Out, In] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);
        [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)]
        bool Update([MarshalAs(UnmanagedType.BStr), Out, In] ref string strRecordInformations, [In, Out] ref int lngRecordID, [Optional, DefaultParameterValue(false), Out, In] ref bool blnUrlDecode, [Optional, DefaultParameterValue(false), In] bool blnConvertFieldValuesToUTF16ForSave, [DefaultParameterValue(false), Optional, In] bool blnOnlyUpdateIfChanged, [Out, In, Optional, DefaultParameterValue(false)] ref bool blnRecordUpdated);
        [DispId(0x60030005), MethodImpl(MethodImplOptions.InternalCall)]
        int AddAttachment([Out, In] ref int lngRecordID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [Out, In, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations, [Optional, In, Out, DefaultParameterValue(false)] ref bool blnUrlDecode);
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)]
        int RemoveAttachment([Out, In] ref int lngRecordID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [MarshalAs(UnmanagedType.BStr), Out, In] ref string strRecordInformations, [DefaultParameterValue(false), Optional, Out, In] ref bool blnUrlDecode);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030007)]
        bool CancelNewRecord([Out, In] ref int lngRecordID);
        [DispId(0x60030008), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)]
        string GetInfo([In, Out] ref int lngRecordID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldsName, [Optional, In, MarshalAs(UnmanagedType.BStr)] string strConditionFieldName, [In, MarshalAs(UnmanagedType.Struct), Optional] object varConditionValue);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        string URLEncode([MarshalAs(UnmanagedType.BStr), In, Out] ref string str);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6003000a), MethodImpl(MethodImplOptions.InternalCall)]
        string URLDecode([Out, In, MarshalAs(UnmanagedType.BStr)] ref string str);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)]
        bool CreateHistoryRecord([In, Out] ref int lngDtsRecordID);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6810000c), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        string get_FieldAliasTemplate();
        [DispId(0x6810000c), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void set_FieldAliasTemplate([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// The ID is passed by value here, matching DeleteRecord on the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000e)]
        bool DeleteRecord([In] int lngRecordID, [In, Out] ref bool blnRecycle);
    }
}
