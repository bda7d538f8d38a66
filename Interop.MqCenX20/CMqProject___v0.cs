/*
 * Declares a COM interface that the runtime binds to an unmanaged object whose interface ID is the
 * Guid below, so no member has a managed body. Every call passes through the runtime callable
 * wrapper, which marshals strings as BSTRs and object arguments as COM interface pointers. No
 * InterfaceType attribute is given, so the interface is treated as dual. Member declaration order
 * therefore fixes the vtable slots, and each DispId fixes the late-bound identity; both must keep
 * matching the registered type library, or calls land on the wrong member.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;
using DAO;
using MqDBTools404;
using MqCenInt;
using ADODB;
using MqSQL10;

namespace MqCenX20
{
    /// <summary>
    /// ComImport means the runtime never creates this type itself; instances come only from COM
    /// objects cast to it. The (short)16 flag is TypeLibTypeFlags.FHidden, which marks the
    /// interface hidden in type library browsers and does not change dispatch.
    /// </summary>
    [ComImport]
    [TypeLibType((short)16)]
    [Guid("E8C8E187-F0AA-11D4-9773-0001032347A0")]
    public interface CMqProject___v0
    {
        /// <summary>
        /// Each property accessor repeats its property's DispId; when editing, keep the two values
        /// equal. Properties with only a get are read-only through this interface.
        /// </summary>
        [DispId(1745027090)]
        string ShareDefName
        {
            // InternalCall leaves the body to the runtime, which forwards to the COM slot; the
            // returned BSTR is converted to a managed string and freed by the marshaller.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027090)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1745027089)]
        int BaseProjectID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027089)]
            get;
        }

        [DispId(1745027088)]
        int TemplateID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027088)]
            get;
        }

        [DispId(1745027087)]
        string TemplateName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027087)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// IndexerName makes this indexer the parameterized COM property CenFilePath. C# callers
        /// use indexer syntax with two bool arguments, both marked optional and both [In][Out].
        /// </summary>
        [DispId(1745027086)]
        [IndexerName("CenFilePath")]
        string this[[In][Out][Optional] bool fServerCenFile, [In][Out][Optional] bool fCheckFileExists]
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027086)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// All four parameters are [In][Out] by reference, so the unmanaged side may overwrite the
        /// caller's int and replace the Database and Workspace references; callers should pass
        /// variables whose values may change.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809363)]
        bool AttachStartupTables([In][Out] ref int lngRecoveryMode, [In][Out][MarshalAs(UnmanagedType.Interface)] ref Database dbCensus, [In][Out][MarshalAs(UnmanagedType.Interface)] ref Database dbCenslib, [In][Out][MarshalAs(UnmanagedType.Interface)] ref Workspace wksClient);

        [DispId(1745027085)]
        CMqDataStoreCollection DataStores
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027085)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1745027084)]
        string ProjectName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027084)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// All three parameters are optional and by reference, so any value the caller supplies may
        /// be altered when the call returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809367)]
        bool OpenProject([In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects, [In][Out][Optional] ref bool fServerFiles, [In][Out][Optional] ref bool fValidate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809368)]
        bool CloseProject();

        /// <summary>
        /// The enum is marshalled as its underlying integer, so a value the unmanaged side returns
        /// need not match a named member of cenProjectState.
        /// </summary>
        [DispId(1745027083)]
        cenProjectState State
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027083)]
            get;
        }

        /// <summary>
        /// ProjectID, DataViews and Macros are the only properties here with a setter; each setter
        /// shares its getter's DispId.
        /// </summary>
        [DispId(1745027082)]
        int ProjectID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027082)]
            get;

            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027082)]
            [param: In]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809369)]
        void InitializeProject([In][Out][MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);

        /// <summary>
        /// fServerFiles is the only parameter in the interface with an explicit
        /// DefaultParameterValue, which is true. Omitting it therefore behaves differently from the
        /// other optional bools.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809370)]
        bool ValidateProject([In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects, [In][Out][Optional][DefaultParameterValue(true)] ref bool fServerFiles);

        /// <summary>
        /// The enum and the bool are passed by reference, so the callee can change either before
        /// the returned BSTR is handed back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809371)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDSNameConvention([In][Out] ref cenDataStoreType DataStoreType, [In][Out][Optional] ref bool fFileWithExtension);

        [DispId(1745027081)]
        string ProjectFilesLocation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027081)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809373)]
        bool SaveProjectToTable([In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809374)]
        bool InUse([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnLicenseUsage);

        /// <summary>
        /// Collection results come back as interface pointers wrapped in runtime callable wrappers.
        /// The wrapper holds a COM reference until Marshal.ReleaseComObject is called or the
        /// wrapper is collected.
        /// </summary>
        [DispId(1745027080)]
        CMqTabCollection Tabs
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027080)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809375)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAllSharedProjectIDs();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809377)]
        void OpenDataStoreConnections();

        /// <summary>
        /// The single optional bool is by reference like the others, so its value after the call is
        /// whatever the unmanaged side left there.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809378)]
        void CloseDataStoreConnections([In][Out][Optional] ref bool fCloseADODAO);

        [DispId(1745027079)]
        cenProviderType BackEnd
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027079)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809379)]
        void IncreaseProjectVersion([In][Out] ref cenProjectVersion lngVersionType);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809380)]
        void VerifyVersion([In][Out] ref bool fUpdateLocalVersion);

        [DispId(1745027078)]
        int MinorVersion
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027078)]
            get;
        }

        [DispId(1745027077)]
        int MajorVersion
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027077)]
            get;
        }

        [DispId(1745027076)]
        bool MinorVersionChanged
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027076)]
            get;
        }

        [DispId(1745027075)]
        bool MajorVersionChanged
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027075)]
            get;
        }

        /// <summary>
        /// Size is the only floating-point member here, marshalled as a COM double.
        /// </summary>
        [DispId(1745027074)]
        double Size
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027074)]
            get;
        }

        /// <summary>
        /// The table name travels as a BSTR in both directions, so the caller's string variable may
        /// be replaced by a different string on return.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809385)]
        int GetSourceDSType([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strTableName, [In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnAttachedTablesToVerify);

        [DispId(1745027073)]
        CMqFieldCollection Fields
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027073)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1745027072)]
        CMqRecordsMgr Record
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027072)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// The result is a new interface reference on each call, with the same release rules as the
        /// DataStores property.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809386)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CMqDataStoreCollection GetAllDataStores();

        [DispId(1745027115)]
        string ProjectFolder
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027115)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809399)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetProjectSecurity([In][Out][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnLicenses);

        /// <summary>
        /// The setter marshals the assigned object as a COM interface pointer, so the object must
        /// expose IMqDataViewCol to the unmanaged side.
        /// </summary>
        [DispId(1745027130)]
        IMqDataViewCol DataViews
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027130)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027130)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// This property follows the same get-and-set pattern as DataViews, under its own DispId
        /// and interface type.
        /// </summary>
        [DispId(1745027129)]
        CMqMacroCollection Macros
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027129)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027129)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(1745027131)]
        string DataFilesLocation
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027131)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// As the last member, this property occupies the final vtable slot; new members belong
        /// after it only if the type library adds them there too.
        /// </summary>
        [DispId(1745027132)]
        IMqBusinessRules BusinessRules
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1745027132)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
