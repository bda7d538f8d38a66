/*
 * Declares managed wrappers for three COM classes so that .NET code can create them and call into
 * them. Every member is extern and marked InternalCall with Runtime code type, so no managed body
 * runs: the runtime forwards each call to the COM object through the interfaces the class lists.
 * Nearly all parameters are passed by ref with both In and Out, so the COM side may write new
 * values back into the caller's variables. Strings travel as BSTR, object results as VARIANT, and
 * ADO, DAO and MqDBTools404 objects as interface pointers.
 */
namespace MqCenX20
{
    using ADODB;
    using MqDBTools404;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport makes the Guid the class ID that the runtime activates when the class is
    /// constructed. TypeLibType 2 is the FCanCreate flag, and ClassInterface 0 (None) means no
    /// class interface is generated, so callers reach members through the implemented interfaces.
    /// </summary>
    [Guid("CD9E5333-1DCF-4E0E-9EDB-3140120F059D"), TypeLibType((short) 2), ClassInterface((short) 0), ComImport]
    public class CMqProductMgrClass : _CMqProductMgr, CMqProductMgr
    {
        /// <summary>
        /// UnmanagedType.Struct marshals the result as a VARIANT, so the signature does not fix the
        /// type of the returned object; check its runtime type before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030004)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ItemsArray();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030005)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Keys();
        /// <summary>
        /// The key is passed by ref, so the COM method can overwrite the caller's enum variable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030006)]
        public virtual extern void Remove([In, Out] ref cenValidProductsEnum lngKey);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030007)]
        public virtual extern void RemoveAll();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003000a)]
        public virtual extern void LoadValidProducts();
        /// <summary>
        /// All four arguments are in/out: the data store interface and both version integers may be
        /// replaced or changed by the COM side before the bool result comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003000b)]
        public virtual extern bool IsProductRegistered([In, Out, MarshalAs(UnmanagedType.Interface)] ref CMqDataStore dsLicenses, [In, Out] ref int lngMajorVersion, [In, Out] ref int lngMinorVersion, [In, Out] ref cenValidProductsEnum lngProductID);
    }

    /// <summary>
    /// ComSourceInterfaces names __CMqProject as the event source; the doubled null character ends
    /// the list of source interface names. Implementing __CMqProject_Event is what lets managed
    /// handlers subscribe to this object's COM events.
    /// </summary>
    [ComSourceInterfaces("MqCenX20.__CMqProject\0\0"), ClassInterface((short) 0), TypeLibType((short) 2), Guid("6A5CD288-D1E5-478F-A773-35E2DF75E386"), ComImport]
    public class CMqProjectClass : _CMqProject, CMqProject, __CMqProject_Event
    {
        /// <summary>
        /// The DAO Database and Workspace arguments are marshalled as interface pointers by ref, so
        /// the COM side can hand back different objects in their place.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030013)]
        public virtual extern bool AttachStartupTables([In, Out] ref int lngRecoveryMode, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCensus, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCenslib, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Workspace wksClient);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030018)]
        public virtual extern bool CloseProject();
        /// <summary>
        /// The flag is marked Optional but has no DefaultParameterValue, so its value when omitted
        /// is not set by this declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030022)]
        public virtual extern void CloseDataStoreConnections([In, Out, Optional] ref bool fCloseADODAO);
        /// <summary>
        /// The returned interface pointer arrives wrapped in a runtime callable wrapper typed as
        /// CMqDataStoreCollection.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003002a)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CMqDataStoreCollection GetAllDataStores();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003001f)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAllSharedProjectIDs();
        /// <summary>
        /// The BSTR result is converted to a managed string; both arguments are in/out, and the
        /// flag may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003001b)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDSNameConvention([In, Out] ref cenDataStoreType DataStoreType, [In, Out, Optional] ref bool fFileWithExtension);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030037)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetProjectSecurity([In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection cnLicenses);
        /// <summary>
        /// The int result comes straight back from COM; the table name string is in/out and may be
        /// rewritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030029)]
        public virtual extern int GetSourceDSType([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strTableName, [In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection cnAttachedTablesToVerify);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030023)]
        public virtual extern void IncreaseProjectVersion([In, Out] ref cenProjectVersion lngVersionType);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030019)]
        public virtual extern void InitializeProject([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003001e)]
        public virtual extern bool InUse([In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection cnLicenseUsage);
        /// <summary>
        /// All three arguments are optional, so OpenProject can be called with none of them; each
        /// one that is passed may still be changed by the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030017)]
        public virtual extern bool OpenProject([In, Out, MarshalAs(UnmanagedType.Interface), Optional] ref Connection cnProjects, [In, Out, Optional] ref bool fServerFiles, [In, Out, Optional] ref bool fValidate);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030021)]
        public virtual extern void OpenDataStoreConnections();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003001d)]
        public virtual extern bool SaveProjectToTable([In, Out, MarshalAs(UnmanagedType.Interface), Optional] ref Connection cnProjects);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030024)]
        public virtual extern void VerifyVersion([In, Out] ref bool fUpdateLocalVersion);
        /// <summary>
        /// DefaultParameterValue(true) means that a caller who omits fServerFiles passes true here,
        /// unlike the optional flags elsewhere in this class, which declare no default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003001a)]
        public virtual extern bool ValidateProject([In, Out, MarshalAs(UnmanagedType.Interface), Optional] ref Connection cnProjects, [In, Out, Optional, DefaultParameterValue(true)] ref bool fServerFiles);
        /// <summary>
        /// Each read-only property below has no managed backing field, so every read is a separate
        /// call into the COM object, identified by its DispId.
        /// </summary>
        [DispId(0x6803000c)] public virtual extern string ProjectName { get; }
        [DispId(0x6803000a)] public virtual extern int ProjectID { get; }
        /// <summary>
        /// Record returns the COM records manager as an interface wrapper, not as a copy of its
        /// data.
        /// </summary>
        [DispId(0x68030000)] public virtual extern CMqRecordsMgr Record { get; }
        [DispId(0x6803002b)] public virtual extern string ProjectFolder { get; }
        [DispId(0x6803003b)] public virtual extern string DataFilesLocation { get; }
    }

    /// <summary>
    /// Same activation setup as the other two classes: the Guid is the class ID, the class can be
    /// created, and no class interface is generated.
    /// </summary>
    [Guid("2BA457ED-B38A-4D2B-9138-5DA02C13CCDD"), ClassInterface((short) 0), TypeLibType((short) 2), ComImport]
    public class CMqProjectCollectionClass : _CMqProjectCollection, CMqProjectCollection
    {
        /// <summary>
        /// Seven by-ref arguments go in, and any of them may come back changed; the new project is
        /// returned as a CMqProject interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030001)][return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern CMqProject Add([In, Out] ref int lngProjectID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strShareDefName, [In, Out] ref int lngBaseProjectID, [In, Out] ref int lngTemplateID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectLocation, [In, Out] ref cenProviderType lngBackEnd);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030002)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object ItemsArray();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030003)][return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object Keys();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030004)]
        public virtual extern bool Exists([In, Out] ref int lngProjectID);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030005)]
        public virtual extern void Remove([In, Out] ref int lngKey);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030006)]
        public virtual extern void RemoveAll();

        /// <summary>
        /// The bool is passed by ref, and the result comes back as a BSTR converted to a managed
        /// string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003000c)][return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ListProjects([In, Out] ref bool fPrompt);
        /// <summary>
        /// The filter string is an optional BSTR, while the ADO connection is a required interface
        /// argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x60030009)]
        public virtual extern void LoadProjects([In, Out, MarshalAs(UnmanagedType.Interface)] ref Connection conProjects, [MarshalAs(UnmanagedType.BStr), In, Out, Optional] ref string stFilterGroups);
        /// <summary>
        /// Only the name is required; the flag and the ADO connection may be omitted, and the
        /// result is an int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003000a)]
        public virtual extern int GetProjectID([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectName, [In, Out, Optional] ref bool fFromServer, [In, Out, MarshalAs(UnmanagedType.Interface), Optional] ref Connection cnProjectsConnection);
        /// <summary>
        /// The project is passed as an interface pointer by ref, so the collection can replace the
        /// caller's reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003000b)]
        public virtual extern bool AddExternalProject([In, Out, MarshalAs(UnmanagedType.Interface)] ref CMqProject proNewProject);
        /// <summary>
        /// The first argument is marshalled as a VARIANT; a managed array passed here travels
        /// inside it as a SAFEARRAY, and the COM side may write a different value back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6003000d)]
        public virtual extern void IncreaseVersion([In, Out, MarshalAs(UnmanagedType.Struct)] ref object varProjectIDsArray, [In, Out] ref cenProjectVersion lngVersionType);
    }
}
