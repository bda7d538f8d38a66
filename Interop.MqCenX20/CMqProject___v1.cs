/*
 * Declares the managed view of a COM project object so .NET code can call it through runtime
 * interop. Read-only properties return names, identifiers, versions, paths, state and collections
 * of related COM objects. Methods take ADO connections, DAO databases or enums, mostly by
 * reference, and return flags, strings or collections. Strings cross the boundary as BSTRs and
 * objects as interface pointers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ADODB;
using DAO;

namespace MqCenX20
{
    /// <summary>
    /// ComImport means no managed class implements this interface: an instance comes from casting a
    /// COM object obtained elsewhere, and the Guid is the interface identifier the runtime asks
    /// that object for.
    /// </summary>
    [ComImport]
    [Guid("1C4B6905-971A-484B-896D-BC7E8BCF33E8")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface CMqProject___v1
    {
        /// <summary>
        /// The returned BSTR is converted to a managed string and freed by the marshaler.
        /// </summary>
        [DispId(1745027090)]
        string ShareDefName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027090)] get; }

        [DispId(1745027089)]
        int BaseProjectID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027089)] get; }

        [DispId(1745027088)]
        int TemplateID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027088)] get; }

        [DispId(1745027087)]
        string TemplateName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027087)] get; }

        /// <summary>
        /// Written as a method because a C# property cannot take arguments. Both flags are passed
        /// by reference and may be omitted, and the callee can change the caller's values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1745027086)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_CenFilePath([In, Out, Optional] ref bool fServerCenFile, [In, Out, Optional] ref bool fCheckFileExists);

        /// <summary>
        /// Every argument is in/out by reference, so the callee may replace the caller's DAO
        /// Database and Workspace variables or the mode value; the bool result is the only success
        /// signal in the signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809363)]
        bool AttachStartupTables([In, Out] ref int lngRecoveryMode, [In, Out, MarshalAs(UnmanagedType.Interface)] ref Database dbCensus, [In, Out, MarshalAs(UnmanagedType.Interface)] ref Database dbCenslib, [In, Out, MarshalAs(UnmanagedType.Interface)] ref Workspace wksClient);

        [DispId(1745027085)]
        MqDBTools404.CMqDataStoreCollection DataStores { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027085)] get; }

        [DispId(1745027084)]
        string ProjectName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027084)] get; }

        /// <summary>
        /// All three arguments are optional, and each is passed by reference, so the callee can
        /// write back to them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809367)]
        bool OpenProject([In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref Connection cnProjects, [In, Out, Optional] ref bool fServerFiles, [In, Out, Optional] ref bool fValidate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809368)]
        bool CloseProject();

        [DispId(1745027083)]
        cenProjectState State { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027083)] get; }

        /// <summary>
        /// ProjectID is one of three settable properties, alongside DataViews and Macros; the rest
        /// are read-only.
        /// </summary>
        [DispId(1745027082)]
        int ProjectID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027082)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027082)] [param: In] set; }

        /// <summary>
        /// The parent application interface is passed by reference, so the callee can replace the
        /// caller's reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809369)]
        void InitializeProject([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);

        /// <summary>
        /// When fServerFiles is omitted, the DefaultParameterValue attribute makes the compiler
        /// pass true; cnProjects has no such default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809370)]
        bool ValidateProject([In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref Connection cnProjects, [In, Out, Optional, DefaultParameterValue(true)] ref bool fServerFiles);

        /// <summary>
        /// The enum value is marshaled in both directions, so the callee can change the caller's
        /// variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809371)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDSNameConvention([In, Out] ref MqDBTools404.cenDataStoreType DataStoreType, [In, Out, Optional] ref bool fFileWithExtension);

        [DispId(1745027081)]
        string ProjectFilesLocation { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027081)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809373)]
        bool SaveProjectToTable([In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref Connection cnProjects);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809374)]
        bool InUse([In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection cnLicenseUsage);

        [DispId(1745027080)]
        CMqTabCollection Tabs { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027080)] get; }

        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809375)]
        string GetAllSharedProjectIDs();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809377)]
        void OpenDataStoreConnections();

        /// <summary>
        /// The single flag is optional and passed by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809378)]
        void CloseDataStoreConnections([In, Out, Optional] ref bool fCloseADODAO);

        [DispId(1745027079)]
        MqDBTools404.cenProviderType BackEnd { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027079)] get; }

        /// <summary>
        /// The version kind is passed by reference, so the callee may overwrite the caller's enum
        /// variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809379)]
        void IncreaseProjectVersion([In, Out] ref cenProjectVersion lngVersionType);

        /// <summary>
        /// The flag is passed by reference, so its value after the call may differ from what was
        /// passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809380)]
        void VerifyVersion([In, Out] ref bool fUpdateLocalVersion);

        [DispId(1745027078)]
        int MinorVersion { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027078)] get; }

        [DispId(1745027077)]
        int MajorVersion { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027077)] get; }

        [DispId(1745027076)]
        bool MinorVersionChanged { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027076)] get; }

        [DispId(1745027075)]
        bool MajorVersionChanged { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027075)] get; }

        [DispId(1745027074)]
        double Size { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027074)] get; }

        /// <summary>
        /// The table name is marshaled as a BSTR in both directions, so the caller's string
        /// variable can come back as a different string. The type is returned as a plain int rather
        /// than an enum.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809385)]
        int GetSourceDSType([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strTableName, [In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection cnAttachedTablesToVerify);

        [DispId(1745027073)]
        MqDBTools404.CMqFieldCollection Fields { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027073)] get; }

        [DispId(1745027072)]
        CMqRecordsMgr Record { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027072)] get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809386)]
        MqDBTools404.CMqDataStoreCollection GetAllDataStores();

        [DispId(1745027115)]
        string ProjectFolder { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027115)] get; }

        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809399)]
        string GetProjectSecurity([In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection cnLicenses);

        /// <summary>
        /// The setter takes an interface pointer marshaled inward only, so assigning it hands the
        /// COM object a reference to the given view collection.
        /// </summary>
        [DispId(1745027130)]
        MqCenInt.IMqDataViewCol DataViews { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027130)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027130)] [param: MarshalAs(UnmanagedType.Interface)] [param: In] set; }

        /// <summary>
        /// Like DataViews, the setter passes an interface pointer inward only.
        /// </summary>
        [DispId(1745027129)]
        MqSQL10.CMqMacroCollection Macros { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027129)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027129)] [param: MarshalAs(UnmanagedType.Interface)] [param: In] set; }

        [DispId(1745027131)]
        string DataFilesLocation { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027131)] get; }

        [DispId(1745027132)]
        MqCenInt.IMqBusinessRules BusinessRules { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1745027132)] get; }
    }
}
