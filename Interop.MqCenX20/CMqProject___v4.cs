/*
 * Declares the managed view of a COM project object. Every member carries a DispId and
 * InternalCall, so each property read and method call is forwarded by the runtime to the unmanaged
 * implementation, and no managed code runs. Strings cross as BSTRs, and object-typed members cross
 * as COM interface pointers. The members cover opening, validating, saving and closing a project,
 * managing its data store connections and version numbers, and exposing collections such as data
 * stores, tabs, fields, data views and macros. Parameters marked ref with In and Out are copied
 * back after the call, so the COM side may change the caller's variables.
 */
namespace MqCenX20
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Runtime.InteropServices.ComTypes;
	using System.Security.Permissions;

	/// <summary>
	/// ComImport means there is no managed body. The Guid must match the COM interface identifier,
	/// otherwise casting a COM object to this interface throws InvalidCastException.
	/// </summary>
	[ComImport, TypeLibType(16), Guid("BC29FB9C-402B-43AC-B43D-A835B6DE0D7C")]
	public interface CMqProject___v4
	{
		[DispId(0x68030012)]
		string ShareDefName
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030012)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(0x68030011)]
		int BaseProjectID
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030011)]
			get;
		}
		[DispId(0x68030010)]
		int TemplateID
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030010)]
			get;
		}
		[DispId(0x6803000f)]
		string TemplateName
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000f)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		/// <summary>
		/// IndexerName publishes this two-argument indexer under the name CenFilePath in metadata,
		/// while C# callers still use index syntax with the two bools.
		/// </summary>
		[DispId(0x6803000e), IndexerName("CenFilePath")]
		string this[[In, Out, Optional] bool fServerCenFile, [In, Out, Optional] bool fCheckFileExists]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[DispId(0x6803000e)]
			get;
		}
		/// <summary>
		/// All four arguments are ref, so after the call lngRecoveryMode, dbCensus, dbCenslib and
		/// wksClient hold whatever the COM side left in them. Read them back rather than assuming
		/// they still hold their original values.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030013)]
		bool AttachStartupTables([In, Out] ref int lngRecoveryMode, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCensus, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCenslib, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Workspace wksClient);
		[DispId(0x6803000d)]
		MqDBTools404.CMqDataStoreCollection DataStores
		{
			[DispId(0x6803000d), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(0x6803000c)]
		string ProjectName
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000c)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		/// <summary>
		/// Every argument is optional and passed by ref. The bool is the COM method's own result,
		/// and a failing HRESULT surfaces as a COMException rather than as false.
		/// </summary>
		[DispId(0x60030017), MethodImpl(MethodImplOptions.InternalCall)]
		bool OpenProject([In, Out, MarshalAs(UnmanagedType.Interface), Optional] ref ADODB.Connection cnProjects, [In, Out, Optional] ref bool fServerFiles, [In, Out, Optional] ref bool fValidate);
		[DispId(0x60030018), MethodImpl(MethodImplOptions.InternalCall)]
		bool CloseProject();
		[DispId(0x6803000b)]
		cenProjectState State
		{
			[DispId(0x6803000b), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// The getter and setter share one DispId, so both reach the same COM property. This is the
		/// only int property in the interface that can be written.
		/// </summary>
		[DispId(0x6803000a)]
		int ProjectID
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000a)]
			get;
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803000a)]
			set;
		}
		/// <summary>
		/// ParentApplication is passed by ref as an interface pointer, so the callee may replace
		/// the caller's reference.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030019)]
		void InitializeProject([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);
		/// <summary>
		/// DefaultParameterValue(true) makes an omitted fServerFiles arrive as true here, whereas
		/// the fServerFiles parameter of OpenProject carries no such default.
		/// </summary>
		[DispId(0x6003001a), MethodImpl(MethodImplOptions.InternalCall)]
		bool ValidateProject([In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects, [DefaultParameterValue(true), Optional, Out, In] ref bool fServerFiles);
		/// <summary>
		/// DataStoreType is a ref enum, so its value may differ after the call. The naming
		/// convention comes back as a BSTR string.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001b)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetDSNameConvention([In, Out] ref MqDBTools404.cenDataStoreType DataStoreType, [In, Out, Optional] ref bool fFileWithExtension);
		[DispId(0x68030009)]
		string ProjectFilesLocation
		{
			[DispId(0x68030009), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(0x6003001d), MethodImpl(MethodImplOptions.InternalCall)]
		bool SaveProjectToTable([In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001e)]
		bool InUse([In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnLicenseUsage);
		[DispId(0x68030008)]
		CMqTabCollection Tabs
		{
			[DispId(0x68030008), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003001f)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetAllSharedProjectIDs();
		[DispId(0x60030021), MethodImpl(MethodImplOptions.InternalCall)]
		void OpenDataStoreConnections();
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030022)]
		void CloseDataStoreConnections([In, Out, Optional] ref bool fCloseADODAO);
		[DispId(0x68030007)]
		MqDBTools404.cenProviderType BackEnd
		{
			[DispId(0x68030007), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// lngVersionType is passed by ref as a cenProjectVersion value, so the caller's variable
		/// may be rewritten by the COM side.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030023)]
		void IncreaseProjectVersion([In, Out] ref cenProjectVersion lngVersionType);
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030024)]
		void VerifyVersion([In, Out] ref bool fUpdateLocalVersion);
		[DispId(0x68030006)]
		int MinorVersion
		{
			[DispId(0x68030006), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(0x68030005)]
		int MajorVersion
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030005)]
			get;
		}
		[DispId(0x68030004)]
		bool MinorVersionChanged
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)]
			get;
		}
		[DispId(0x68030003)]
		bool MajorVersionChanged
		{
			[DispId(0x68030003), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		[DispId(0x68030002)]
		double Size
		{
			[DispId(0x68030002), MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
		/// <summary>
		/// The result is a plain int rather than a cenDataStoreType, so any conversion is up to the
		/// caller. Both arguments are ref and may be rewritten.
		/// </summary>
		[DispId(0x60030029), MethodImpl(MethodImplOptions.InternalCall)]
		int GetSourceDSType([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strTableName, [In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnAttachedTablesToVerify);
		[DispId(0x68030001)]
		MqDBTools404.CMqFieldCollection Fields
		{
			[DispId(0x68030001), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[DispId(0x68030000)]
		CMqRecordsMgr Record
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
		[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003002a)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MqDBTools404.CMqDataStoreCollection GetAllDataStores();
		[DispId(0x6803002b)]
		string ProjectFolder
		{
			[DispId(0x6803002b), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(0x60030037), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetProjectSecurity([In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnLicenses);
		/// <summary>
		/// DataViews and Macros are the only object-valued properties here that have setters. The
		/// setter passes the interface pointer In only, so nothing is copied back to the caller.
		/// </summary>
		[DispId(0x6803003a)]
		MqCenInt.IMqDataViewCol DataViews
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003a)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003a)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
		[DispId(0x68030039)]
		MqSQL10.CMqMacroCollection Macros
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030039)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030039)]
			set;
		}
		[DispId(0x6803003b)]
		string DataFilesLocation
		{
			[DispId(0x6803003b), MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
		[DispId(0x6803003c)]
		MqCenInt.IMqBusinessRules BusinessRules
		{
			[MethodImpl(MethodImplOptions.InternalCall), DispId(0x6803003c)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
