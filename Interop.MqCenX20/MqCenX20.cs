/*
 * COM interfaces and enums through which .NET code drives the Census server objects. Most
 * interfaces come in pairs. The public one usually carries a CoClass attribute, so `new` on it
 * creates that COM class. The underscored one holds the members and, where both declare a GUID,
 * shares it, so a QueryInterface for either reaches the same COM interface. Members are called by
 * dispatch ID and pass strings as BSTRs. Many arguments go by reference, so the server may change
 * the caller's variables. A project hands out its records manager through Record, and
 * _CMqRecordsMgr.Initialize takes the values that CMqProject exposes.
 */
namespace MqCenX20
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// `new CMqProject()` creates a CensusProject and exposes the _CMqProject members. The event
    /// interface appears here only as a base type.
    /// </summary>
    [ComImport, CoClass(typeof(CensusProject)), Guid("24865AF7-BBBF-4309-A68F-6809312EABB8")]
    public interface CMqProject : _CMqProject, __CMqProject_Event
    {
    }

    /// <summary>
    /// Read-only views of one open project, plus CloseProject. Each call goes to the COM object
    /// through its dispatch ID, which must match the server's type library.
    /// </summary>
    [ComImport, Guid("24865AF7-BBBF-4309-A68F-6809312EABB8"), TypeLibType((short) 0x10d0)]
    public interface _CMqProject
    {
        [DispId(0x6803000c)]
        string ProjectName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000c)] get; }
        /// <summary>
        /// The bool comes straight from the server. A false result does not throw, so the caller
        /// has to check it.
        /// </summary>
        [DispId(0x60030018), MethodImpl(MethodImplOptions.InternalCall)]
        bool CloseProject();
        [DispId(0x6803000a)]
        int ProjectID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000a)] get; }
        /// <summary>
        /// Returns the records manager bound to this project. Its type is CMqRecordsMgr, so the
        /// object offers both the _CMqRecordsMgr and the MqCenInt.IMqERecordsMgr members.
        /// </summary>
        [DispId(0x68030000)]
        CMqRecordsMgr Record { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; }
        /// <summary>
        /// The returned collection has the same type as the first argument of
        /// _CMqRecordsMgr.Initialize.
        /// </summary>
        [DispId(0x6003002a), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        MqDBTools404.CMqDataStoreCollection GetAllDataStores();
        /// <summary>
        /// ProjectFolder and DataFilesLocation are separate properties. Initialize takes
        /// DataFilesLocation as its last argument.
        /// </summary>
        [DispId(0x6803002b)]
        string ProjectFolder { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803002b)] get; }
        [DispId(0x6803003b)]
        string DataFilesLocation { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003b)] get; }
    }

    /// <summary>
    /// ComVisible(false) keeps this interface out of anything COM sees from the .NET side. It
    /// declares no members here.
    /// </summary>
    [ComVisible(false), TypeLibType((short) 0x10)]
    public interface __CMqProject_Event
    {
    }

    /// <summary>
    /// `new CMqProjectCollection()` creates a CensusProjectCollection.
    /// </summary>
    [ComImport, CoClass(typeof(CensusProjectCollection)), Guid("030AABA7-7127-4D49-AC5E-8C996EB11C7F")]
    public interface CMqProjectCollection : _CMqProjectCollection
    {
    }

    [ComImport, Guid("030AABA7-7127-4D49-AC5E-8C996EB11C7F"), TypeLibType((short) 0x10d0)]
    public interface _CMqProjectCollection
    {
        /// <summary>
        /// The ID goes by reference. C# lets calls on ComImport interfaces omit `ref` and pass a
        /// temporary copy, and any change the server makes to the ID is then lost to the caller.
        /// </summary>
        [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall)]
        bool Exists([In, Out] ref int lngProjectID);
    }

    /// <summary>
    /// `new CMqCensusSession()` creates a CensusSession. ConfigurationItemManager reaches these
    /// members by casting its session's CenSessionApp to this interface.
    /// </summary>
    [ComImport, CoClass(typeof(CensusSession)), Guid("80DAE4BE-8CA2-4E19-B38F-4D4CFCD07901")]
    public interface CMqCensusSession : _CMqCensusSession
    {
    }

    [ComImport, Guid("80DAE4BE-8CA2-4E19-B38F-4D4CFCD07901"), TypeLibType((short) 0x10d0)]
    public interface _CMqCensusSession
    {
        /// <summary>
        /// Takes the setting's ID as a cenSetting by reference and returns its value as a BSTR.
        /// Callers holding another enum must cast it to cenSetting, and the cast keeps the numeric
        /// value.
        /// </summary>
        [DispId(1610809375), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSettingValue([In, Out] ref cenSetting lngSettingID);
        /// <summary>
        /// A read-write bool. Both accessors share one dispatch ID, as a COM property get/put pair
        /// does.
        /// </summary>
        [DispId(1745027126)]
        bool Authenticate { [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027126)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027126)] set; }
        /// <summary>
        /// Read-write BSTR property. The setter marshals the .NET string to a BSTR on every
        /// assignment.
        /// </summary>
        [DispId(1745027127)]
        string Signature { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027127)] get; [param: In, MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(1745027127)] set; }
    }

    /// <summary>
    /// Without a CoClass attribute, C# refuses `new` on this interface, so an IMqCenApp can only
    /// come from an object that already exists.
    /// </summary>
    [ComImport, Guid("0D8123F1-489E-4157-BB07-1024C1CF38F9")]
    public interface IMqCenApp : _IMqCenApp
    {
    }

    public partial interface _IMqCenApp
    {
        [DispId(0x68030009)]
        string User { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030009)] get; }
        [DispId(0x68030008)]
        string Password { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030008)] get; }
        /// <summary>
        /// A parameterized property getter. C# has no named parameterized properties, so it appears
        /// as a method. Its flag is optional and goes by reference.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x68030005), MethodImpl(MethodImplOptions.InternalCall)]
        string get_ClientLocation([Out, In, Optional] ref bool fFromRegistry);
        [DispId(0x68030003)]
        CMqFeatureCollection Features { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x68030003), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68030002)]
        string SystemDB { [DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x68030001)]
        string RegProfile { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x68030001)] get; }
        /// <summary>
        /// All four arguments go by reference. SessionInfo is marshalled as a VARIANT, so any
        /// automation-compatible value or null fits. The bool reports whether the session opened,
        /// and CloseSession is its counterpart.
        /// </summary>
        [DispId(0x6003000b), MethodImpl(MethodImplOptions.InternalCall)]
        bool OpenSession([MarshalAs(UnmanagedType.BStr), Out, In] ref string strUserName, [Out, In, MarshalAs(UnmanagedType.BStr)] ref string strPassword, [MarshalAs(UnmanagedType.Struct), In, Out] ref object SessionInfo, [MarshalAs(UnmanagedType.BStr), In, Out] ref string strRegistryProfile);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000c)]
        void CloseSession();
        [DispId(0x6803000d)]
        CMqAuthenticator Authenticator { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000d)] get; }
        /// <summary>
        /// The setter passes an interface pointer by value, so the object is shared with the
        /// server, not copied.
        /// </summary>
        [DispId(0x6803000e)]
        CMqLicenseMgr LicenseMgr { [DispId(0x6803000e)] [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; [DispId(0x6803000e), MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.Interface), In] set; }
        /// <summary>
        /// Marshalled as IDispatch and typed object, so callers reach its members only through late
        /// binding, such as `dynamic`.
        /// </summary>
        [DispId(0x6803000f)]
        object Properties { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.IDispatch)] [DispId(0x6803000f)] get; [DispId(0x6803000f), MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.IDispatch), In] set; }
    }

    /// <summary>
    /// CoClass names the same class as IMqRecordsMgr's. `new` on either interface creates a
    /// CensusRecordsMgr, and they differ only in the members they expose.
    /// </summary>
    [ComImport, CoClass(typeof(CensusRecordsMgr)), Guid("A9D9C9F3-13F1-11D5-9798-0001032347A0")]
    public interface CMqRecordsMgr : _CMqRecordsMgr, MqCenInt.IMqERecordsMgr
    {
    }

    public partial interface _CMqRecordsMgr
    {
        /// <summary>
        /// The four arguments match CMqProject's GetAllDataStores, ProjectName and
        /// DataFilesLocation, plus a field collection. All go by reference, so the server may
        /// replace the caller's objects or strings.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool Initialize([In][Out][MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStoreCollection datDatastores, [In][Out][MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqFieldCollection fldFieldCollection, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strProjectName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strProjectDataFilesLocation);
        /// <summary>
        /// Both delimiters are optional. An omitted one arrives as its DefaultParameterValue: ";"
        /// for the field delimiter and "=" for the value delimiter.
        /// </summary>
        [DispId(0x60030004)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool SetParseSettings([In][Out][Optional][DefaultParameterValue(";")][MarshalAs(UnmanagedType.BStr)] ref string strFldDelimiter, [In][Out][Optional][DefaultParameterValue("=")][MarshalAs(UnmanagedType.BStr)] ref string strFldValueDelimiter);
        [DispId(0x60030008)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool CancelNewRecord([In][Out] ref int lngRecordID);
        /// <summary>
        /// The record ID and field names go by reference. The condition name and value go by value
        /// and are optional, and the value is marshalled as a VARIANT.
        /// </summary>
        [DispId(0x60030009)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetInfo([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldNames, [In][Optional][MarshalAs(UnmanagedType.BStr)] string strConditionFieldName, [In][Optional][MarshalAs(UnmanagedType.Struct)] object varConditionValue);
        /// <summary>
        /// URLEncode and URLDecode return the result and take the input string by reference.
        /// </summary>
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
        /// <summary>
        /// AddAttachment and RemoveAttachment take the record ID, field name and text by reference.
        /// blnUrlDecode is optional and defaults to false.
        /// </summary>
        [DispId(0x60030020)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int AddAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);
        [DispId(0x60030021)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int RemoveAttachment([In][Out] ref int lngRecordID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strAttachmentPath, [In][Out][Optional][DefaultParameterValue(false)] ref bool blnUrlDecode);
    }

    /// <summary>
    /// A second COM interface of the same CensusRecordsMgr class. Its Initialize takes the
    /// application and project objects, not the data stores and strings of
    /// _CMqRecordsMgr.Initialize.
    /// </summary>
    [ComImport, CoClass(typeof(CensusRecordsMgr)), Guid("32019109-E076-4281-BDF7-D872D0E401C6")]
    public interface IMqRecordsMgr : _IMqRecordsMgr
    {
    }

    public partial interface _IMqRecordsMgr
    {
        /// <summary>
        /// Returns nothing. A failure can only show up as a COM exception, not as a return value.
        /// </summary>
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp objApp, [Out, In, MarshalAs(UnmanagedType.Interface)] ref CMqProject objProject);
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetParseSettings([DefaultParameterValue(";"), Optional, In, Out, MarshalAs(UnmanagedType.BStr)] ref string strDelimiter, [In, Out, MarshalAs(UnmanagedType.BStr), Optional, DefaultParameterValue("=")] ref string strEqualOperator);
        /// <summary>
        /// The last flag is the only by-value bool and has a C# default, false. Omitting it passes
        /// false without going through COM optional-argument handling.
        /// </summary>
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        int Add([Out, In, MarshalAs(UnmanagedType.BStr), Optional] ref string strRecordInformation, [Optional, DefaultParameterValue(false), Out, In] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);
        [DispId(0x60030005), MethodImpl(MethodImplOptions.InternalCall)]
        int AddAttachment([Out, In] ref int lngRecordID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [Out, In, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations, [Optional, In, Out, DefaultParameterValue(false)] ref bool blnUrlDecode);
        [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)]
        int RemoveAttachment([Out, In] ref int lngRecordID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldName, [MarshalAs(UnmanagedType.BStr), Out, In] ref string strRecordInformations, [DefaultParameterValue(false), Optional, Out, In] ref bool blnUrlDecode);
        /// <summary>
        /// Takes the record ID by reference and reports the server's result as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030007)]
        bool CancelNewRecord([Out, In] ref int lngRecordID);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)]
        string URLEncode([MarshalAs(UnmanagedType.BStr), In, Out] ref string str);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6003000a), MethodImpl(MethodImplOptions.InternalCall)]
        string URLDecode([Out, In, MarshalAs(UnmanagedType.BStr)] ref string str);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)]
        bool CreateHistoryRecord([In, Out] ref int lngDtsRecordID);
        /// <summary>
        /// A property whose setter takes its value by reference. C# property setters can't take a
        /// ref value, so both accessors appear as separate methods under one dispatch ID.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x6810000c), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        string get_FieldAliasTemplate();
        [DispId(0x6810000c), MethodImpl(MethodImplOptions.InternalCall), SpecialName]
        void set_FieldAliasTemplate([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
        /// <summary>
        /// The record ID goes by value. The recycle flag goes by reference and is required.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000e)]
        bool DeleteRecord([In] int lngRecordID, [In, Out] ref bool blnRecycle);
    }

    /// <summary>
    /// `new CMqSetting()` creates a CMqSettingClass.
    /// </summary>
    [ComImport, CoClass(typeof(CMqSettingClass)), Guid("9AC3949A-A942-486B-A2BA-B76F171D8AB3")]
    public interface CMqSetting : _CMqSetting
    {
    }

    [ComImport, Guid("9AC3949A-A942-486B-A2BA-B76F171D8AB3"), TypeLibType((short) 0x10d0)]
    public interface _CMqSetting
    {
        /// <summary>
        /// Unlike the session's GetSettingValue, this one needs an ADODB connection to the settings
        /// store as well as the setting ID, and takes both by reference.
        /// </summary>
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetSettingValue([In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnSettings, [In, Out] ref cenSetting lngSettingID);
    }

    /// <summary>
    /// CMqGroupMgr also inherits MqCenInt.IMqGroupMgr, so a created object exposes that interface's
    /// members too.
    /// </summary>
    [ComImport, CoClass(typeof(CMqGroupMgrClass)), Guid("DBE1F099-E1FC-44AF-B2DC-EFB042D73758")]
    public interface CMqGroupMgr : _CMqGroupMgr, MqCenInt.IMqGroupMgr
    {
    }

    [ComImport, Guid("DBE1F099-E1FC-44AF-B2DC-EFB042D73758"), TypeLibType((short) 0x10d0)]
    public interface _CMqGroupMgr
    {
    }

    /// <summary>
    /// From here through CMqDtsTableCollection, each underscored interface declares no members.
    /// `new` on the public one creates the COM object, but members can then be reached only through
    /// another interface or late binding.
    /// </summary>
    [ComImport, CoClass(typeof(CMqCensusMgrClass)), Guid("28A035D7-A619-43AB-9FF0-5909E0196A36")]
    public interface CMqCensusMgr : _CMqCensusMgr
    {
    }

    [ComImport, Guid("28A035D7-A619-43AB-9FF0-5909E0196A36"), TypeLibType((short) 0x10d0)]
    public interface _CMqCensusMgr
    {
    }

    [ComImport, CoClass(typeof(CMqLogOnMgrClass)), Guid("77022E14-8D40-4990-B678-631EFF8FBF55")]
    public interface CMqLogOnMgr : _CMqLogOnMgr
    {
    }

    [ComImport, Guid("77022E14-8D40-4990-B678-631EFF8FBF55"), TypeLibType((short) 0x10d0)]
    public interface _CMqLogOnMgr
    {
    }

    [ComImport, CoClass(typeof(CMqProductMgrClass)), Guid("2ADA9F14-5092-42F0-9E62-295DF5F0654C")]
    public interface CMqProductMgr : _CMqProductMgr
    {
    }

    [ComImport, Guid("2ADA9F14-5092-42F0-9E62-295DF5F0654C"), TypeLibType((short) 0x10d0)]
    public interface _CMqProductMgr
    {
    }

    [ComImport, CoClass(typeof(CMqPropertyColClass)), Guid("75F3D319-8E51-4AB0-825F-2C211BA6E509")]
    public interface CMqPropertyCol : _CMqPropertyCol
    {
    }

    [ComImport, Guid("75F3D319-8E51-4AB0-825F-2C211BA6E509"), TypeLibType((short) 0x10d0)]
    public interface _CMqPropertyCol
    {
    }

    [ComImport, CoClass(typeof(CMqDBLinkerClass)), Guid("B079DDA8-07CB-4AA6-BB9C-3D53390EF41E")]
    public interface CMqDBLinker : _CMqDBLinker
    {
    }

    [ComImport, Guid("B079DDA8-07CB-4AA6-BB9C-3D53390EF41E"), TypeLibType((short) 0x10d0)]
    public interface _CMqDBLinker
    {
    }

    [ComImport, CoClass(typeof(CMqDSLoaderClass)), Guid("BA077D23-286D-47D6-BD02-D16CB76039CA")]
    public interface CMqDSLoader : _CMqDSLoader
    {
    }

    [ComImport, Guid("BA077D23-286D-47D6-BD02-D16CB76039CA"), TypeLibType((short) 0x10d0)]
    public interface _CMqDSLoader
    {
    }

    [ComImport, CoClass(typeof(CMqDefValsGeneratorClass)), Guid("C6CAD15A-6498-47BD-96BB-F68C808AA6C0")]
    public interface CMqDefValsGenerator : _CMqDefValsGenerator
    {
    }

    [ComImport, Guid("C6CAD15A-6498-47BD-96BB-F68C808AA6C0"), TypeLibType((short) 0x10d0)]
    public interface _CMqDefValsGenerator
    {
    }

    [ComImport, CoClass(typeof(CMqDtsFldValuesClass)), Guid("82CF404A-0103-42EB-9B4F-A9E6F3EBEC7B")]
    public interface CMqDtsFldValues : _CMqDtsFldValues
    {
    }

    [ComImport, Guid("82CF404A-0103-42EB-9B4F-A9E6F3EBEC7B"), TypeLibType((short) 0x10d0)]
    public interface _CMqDtsFldValues
    {
    }

    [ComImport, CoClass(typeof(CMqDtsTableClass)), Guid("0157375D-AABE-4004-9E5B-B807DA3D556A")]
    public interface CMqDtsTable : _CMqDtsTable
    {
    }

    [ComImport, Guid("0157375D-AABE-4004-9E5B-B807DA3D556A"), TypeLibType((short) 0x10d0)]
    public interface _CMqDtsTable
    {
    }

    [ComImport, CoClass(typeof(CMqDtsTableCollectionClass)), Guid("DFDB881F-FD6E-4C06-8BDF-B1F5858D15B4")]
    public interface CMqDtsTableCollection : _CMqDtsTableCollection
    {
    }

    [ComImport, Guid("DFDB881F-FD6E-4C06-8BDF-B1F5858D15B4"), TypeLibType((short) 0x10d0)]
    public interface _CMqDtsTableCollection
    {
    }

    /// <summary>
    /// CMqLicenseMgr, CMqFeatureCollection and CMqAuthenticator are the types of _IMqCenApp's
    /// LicenseMgr, Features and Authenticator. None has a CoClass, so none can be created with
    /// `new`.
    /// </summary>
    [ComImport, Guid("61BBDC97-B06B-4231-AB76-47B2AD7FC28B"), TypeLibType((short) 0x10d0)]
    public interface CMqLicenseMgr
    {
    }

    [ComImport, Guid("7272E05E-A4DB-4633-B798-D686A8A6F2CD"), TypeLibType((short) 0x10d0)]
    public interface CMqFeatureCollection
    {
    }

    [ComImport, Guid("439624CB-BC5D-4B7D-9C2D-E6B7F4FCCBD8"), TypeLibType((short) 0x10d0)]
    public interface CMqTabCollection
    {
    }

    [ComImport, Guid("2A83364C-0AD7-4826-9470-84A42D6EDD52"), TypeLibType((short) 0x10d0)]
    public interface CMqAuthenticator
    {
    }

    /// <summary>
    /// An enum with no named members can still hold any int cast into it, because C# does not limit
    /// enum values to named members.
    /// </summary>
    public enum cenProjectVersion
    {
    }

    public enum cenProjectState
    {
    }

    public enum cenShutdownType
    {
    }

    public enum cenShutdownScope
    {
    }

    public enum cenLoggedInUserInfo
    {
        /// <summary>
        /// The only named member. Other values can still be passed by casting an int.
        /// </summary>
        cenUserName = 1
    }

    public enum cenLicenseType
    {
    }

    public enum cenHelpTypeEnum
    {
        /// <summary>
        /// The only named member of cenHelpTypeEnum.
        /// </summary>
        cenHelpTypeUser = 1
    }

    public enum cenValidProductsEnum
    {
    }

    public enum cenConfigurationModes
    {
    }
}
