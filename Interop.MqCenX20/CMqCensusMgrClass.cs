/*
 * Wraps a COM census manager class for .NET. Every member is extern, so each call goes through the
 * runtime to the COM object registered under this Guid: strings are marshalled as BSTRs, interface
 * arguments as COM interface pointers, and object arguments as VARIANTs. Most parameters are
 * in/out by reference, so changes the callee makes are copied back into the caller's variables.
 */
namespace MqCenX20
{
	using System.Runtime.InteropServices;

	/// <summary>
	/// ClassInterface((short)0) is ClassInterfaceType.None, so no class interface is generated, and
	/// members are reached through the interfaces listed below.
	/// </summary>
	[ComImport, TypeLibType((short) 2), Guid("37406950-E6FB-4CCE-8603-9C4979AEE7FC"), ClassInterface((short) 0)]
	public class CMqCensusMgrClass : _CMqCensusMgr, CMqCensusMgr, _IMqCenApp
	{
		[DispId(0x68030012)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CMqProjectCollection get_Projects([In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects);
		[DispId(0x60030017)]
		public virtual extern short AttachStartupTables([In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCensus, [In, Out, MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCenslib);
		/// <summary>
		/// get_JetProfile and set_JetProfile share this dispatch ID, which pairs them as the read
		/// and write halves of one COM property. DefaultProjectName, InstanceID and AccessVersion
		/// are paired the same way.
		/// </summary>
		[DispId(0x6803000E)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_JetProfile();
		[DispId(0x60030019)]
		public virtual extern void CleanCircularRefrences();
		/// <summary>
		/// Opens a project by numeric ID and reports success as a bool. The overload further down
		/// takes a VARIANT and returns the project object instead.
		/// </summary>
		[DispId(0x6003001B)]
		public virtual extern bool OpenProject([In, Out] ref int lngProjectID, [In, Out, Optional] ref bool fServerFiles);
		[DispId(0x6803000C)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_DefaultProjectName();
		[DispId(0x6803000C)]
		public virtual extern void set_DefaultProjectName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
		[DispId(0x68030008)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_ClientLocation([In, Out, Optional] ref bool fFromRegistry);
		/// <summary>
		/// Only the user name and password are required. The connection, database, profile,
		/// workspace and library name may be omitted.
		/// </summary>
		[DispId(0x6003001E)]
		public virtual extern bool InitializeCensusApplication([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strPassword, [In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnApplicationDS, [In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbApplicationDS, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strProfile, [In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref DAO.Workspace wksClient, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strLibraryName);
		/// <summary>
		/// The cenSetting value selects the setting, and SetSettingValue below writes to the same
		/// key.
		/// </summary>
		[DispId(0x60030020)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetSettingValue([In, Out] ref cenSetting lngSettingID);
		[DispId(0x60030021)]
		public virtual extern void SetSettingValue([In, Out] ref cenSetting lngSettingID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strValue);
		/// <summary>
		/// Only the last two parameters are passed by value with defaults. The group count is an
		/// optional by-reference argument.
		/// </summary>
		[DispId(0x60030022)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string GetGroupNames([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, Optional] ref short intNumberOFGroups, [In] bool blnEscapeSQL = true, [In] MqDBTools404.cenProviderType lngExecuterProviderType = (MqDBTools404.cenProviderType) 1);
		[DispId(0x60030023)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string RDBMS();
		/// <summary>
		/// When lngHelpType is omitted, it defaults to cenHelpTypeUser.
		/// </summary>
		[DispId(0x60030024)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string HelpFileName([In, Out, Optional, DefaultParameterValue(cenHelpTypeEnum.cenHelpTypeUser)] ref cenHelpTypeEnum lngHelpType);
		[DispId(0x60030025)]
		public virtual extern void SetAutoRepairFlag([In, Out] ref bool fSkipAutoRepair);
		[DispId(0x60030026)]
		public virtual extern void SetLogonUser();
		/// <summary>
		/// Only strMsg is required. The error object and the event type are optional.
		/// </summary>
		[DispId(0x60030027)]
		public virtual extern void MqLogEvent([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMsg, [In, Out, Optional, MarshalAs(UnmanagedType.Interface)] ref VBA.ErrObject oError, [In, Out, Optional] ref Mqsysutils40.cenLogEventTypeConstants lngEventType);
		[DispId(0x68030000)]
		public virtual extern int get_InstanceID();
		[DispId(0x68030000)]
		public virtual extern void set_InstanceID([In, Out] ref int p0);
		[DispId(0x68030028)]
		[return: MarshalAs(UnmanagedType.BStr)]
		public virtual extern string get_AccessVersion();
		[DispId(0x68030028)]
		public virtual extern void set_AccessVersion([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
		[DispId(0x6803000E)]
		public virtual extern void set_JetProfile([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);
		/// <summary>
		/// The project is passed as a VARIANT, and the opened project object is returned.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern CMqProject OpenProject([In, Out, MarshalAs(UnmanagedType.Struct)] ref object project, [In, Out, Optional] ref bool fServerFiles);
		public virtual extern bool OpenSession([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strPassword, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object SessionInfo, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strRegistryProfile);
		public virtual extern void CloseSession();
		public virtual extern string User { get; }
		public virtual extern string Password { get; }
		public virtual extern MqDBTools404.CMqDataStoreCollection DataStores { get; }
		public virtual extern string ServerLocation { get; }
		/// <summary>
		/// Parameterless counterpart of get_Projects, which also accepts an optional connection.
		/// </summary>
		public virtual extern CMqProjectCollection Projects { get; }
		public virtual extern CMqFeatureCollection Features { get; }
		public virtual extern string SystemDB { get; }
		public virtual extern string RegProfile { get; }
		public virtual extern CMqProject CurrentProject { get; }
		public virtual extern CMqAuthenticator Authenticator { get; }
		/// <summary>
		/// LicenseMgr and Properties are the only properties here that have setters.
		/// </summary>
		public virtual extern CMqLicenseMgr LicenseMgr { get; set; }
		public virtual extern object Properties { get; set; }
	}
}
