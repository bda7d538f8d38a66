/*
 * Declares the COM interface through which managed code drives the census manager object. Each
 * member is an extern stub that the runtime forwards to the unmanaged implementation, passing
 * strings as BSTR and object references as COM interfaces. InitializeCensusApplication takes the
 * user name, password and optional connection, database, profile, workspace and library arguments.
 * The other members read or change state such as the current user, project, settings, data stores
 * and the license and logon managers. Because the interface is ComImport and is not declared
 * dispatch-only, the runtime maps members to vtable slots in declaration order, so members must
 * not be reordered, added or removed.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DAO;
using MqDBTools404;
using Mqsysutils40;
using VBA;

namespace MqCenX20;

/// <summary>
/// A cast of a COM object to this type makes the runtime query the object for this GUID, and the
/// cast throws InvalidCastException if the object does not support it.
/// </summary>
[Guid("1F94F017-A8E1-44A4-9A06-A87043AED765")]
[TypeLibType(16)]
[ComImport]
public interface CMqCensusMgr___v1
{
	[DispId(1745027093)]
	string CensusIniClient
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027093)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
	}

	/// <summary>
	/// This is a get_ method rather than a property because the COM property takes an argument. The
	/// optional connection is passed by reference, so the callee may replace it.
	/// </summary>
	[SpecialName]
	[DispId(1745027091)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	CMqFeatureCollection get_Features([In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnFeatures);

	/// <summary>
	/// This follows the same argument-taking getter pattern as get_Features, with its own optional
	/// connection.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	[DispId(1745027090)]
	[SpecialName]
	CMqProjectCollection get_Projects([In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects);

	/// <summary>
	/// The setter passes the value in only, so nothing is written back to the caller.
	/// </summary>
	[DispId(1745027088)]
	int RecoveryMode
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027088)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027088)]
		[param: In]
		set;
	}

	/// <summary>
	/// Both DAO databases are in/out references, so the callee may swap either object. The result
	/// is a 16-bit integer.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809367)]
	short AttachStartupTables([In][Out][MarshalAs(UnmanagedType.Interface)] ref Database dbCensus, [In][Out][MarshalAs(UnmanagedType.Interface)] ref Database dbCenslib);

	[DispId(1745027087)]
	string CurrentProfile
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027087)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
	}

	/// <summary>
	/// This shares DispId 1745027086 with set_JetProfile at the end of the interface, so the two
	/// are the getter and setter of one COM property. The setter keeps its own slot there.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1745027086)]
	[return: MarshalAs(UnmanagedType.BStr)]
	[SpecialName]
	string get_JetProfile();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809369)]
	void CleanCircularRefrences();

	[DispId(1745027085)]
	CMqProject CurrentProject
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027085)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	/// <summary>
	/// The project ID and the optional fServerFiles flag are both by-reference, so the callee can
	/// change them. This version returns a bool, unlike the session class's OpenProject, which
	/// returns a CMqProject.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809371)]
	bool OpenProject([In][Out] ref int lngProjectID, [In][Out][Optional] ref bool fServerFiles);

	[return: MarshalAs(UnmanagedType.BStr)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1745027084)]
	[SpecialName]
	string get_DefaultProjectName();

	/// <summary>
	/// This is the setter paired with get_DefaultProjectName through the shared DispId 1745027084.
	/// It takes the new value by reference.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[SpecialName]
	[DispId(1745027084)]
	void set_DefaultProjectName([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);

	[DispId(1745027083)]
	string CurrentUser
	{
		[DispId(1745027083)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
	}

	[DispId(1745027082)]
	string Password
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[DispId(1745027082)]
		get;
	}

	[DispId(1745027081)]
	CMqDataStoreCollection DataStores
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027081)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	/// <summary>
	/// This is an argument-taking getter. The optional fFromRegistry flag is in/out.
	/// </summary>
	[SpecialName]
	[DispId(1745027080)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string get_ClientLocation([In][Out][Optional] ref bool fFromRegistry);

	[DispId(1745027079)]
	string ServerLocation
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027079)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
	}

	/// <summary>
	/// Only the user name and password are required; the five later arguments are optional. All
	/// seven are by-reference, so the callee may change what the caller passed.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809374)]
	bool InitializeCensusApplication([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strPassword, [In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnApplicationDS, [In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref Database dbApplicationDS, [In][Out][Optional][MarshalAs(UnmanagedType.BStr)] ref string strProfile, [In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref Workspace wksClient, [In][Out][Optional][MarshalAs(UnmanagedType.BStr)] ref string strLibraryName);

	[DispId(1745027078)]
	string SystemDB
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027078)]
		[return: MarshalAs(UnmanagedType.BStr)]
		get;
	}

	[DispId(1745027077)]
	int CurrentProjectID
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027077)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027077)]
		set;
	}

	/// <summary>
	/// The setting key is an enum passed by reference. SetSettingValue below takes the same key
	/// plus the new value as a BSTR.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809376)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetSettingValue([In][Out] ref cenSetting lngSettingID);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809377)]
	void SetSettingValue([In][Out] ref cenSetting lngSettingID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strValue);

	/// <summary>
	/// When the last two arguments are omitted, escaping defaults to true and the executor provider
	/// defaults to cenADOProvider. The group count is an optional in/out short.
	/// </summary>
	[DispId(1610809378)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string GetGroupNames([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In][Out][Optional] ref short intNumberOFGroups, [In] bool blnEscapeSQL = true, [In] cenProviderType lngExecuterProviderType = cenProviderType.cenADOProvider);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809379)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string RDBMS();

	[DispId(1745027076)]
	CMqComputer LocalComputer
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027076)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	[DispId(1745027075)]
	CMqLicenseMgr LicenseMgr
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027075)]
		[return: MarshalAs(UnmanagedType.Interface)]
		get;
	}

	[DispId(1745027074)]
	CMqLogOnMgr LogOnMgr
	{
		[DispId(1745027074)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
	}

	/// <summary>
	/// When the argument is omitted, the help type defaults to cenHelpTypeUser.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	[DispId(1610809380)]
	string HelpFileName([In][Out][Optional][DefaultParameterValue(cenHelpTypeEnum.cenHelpTypeUser)] ref cenHelpTypeEnum lngHelpType);

	[DispId(1610809381)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void SetAutoRepairFlag([In][Out] ref bool fSkipAutoRepair);

	[DispId(1610809382)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void SetLogonUser();

	/// <summary>
	/// The message is required. The VBA error object and the event type are optional in/out
	/// arguments.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809383)]
	void MqLogEvent([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strMsg, [In][Out][Optional][MarshalAs(UnmanagedType.Interface)] ref ErrObject oError, [In][Out][Optional] ref cenLogEventTypeConstants lngEventType);

	[DispId(1745027073)]
	cenConfigurationModes ConfigurationMode
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027073)]
		get;
	}

	/// <summary>
	/// get_InstanceID and set_InstanceID share DispId 1745027072 and form one COM property. The
	/// setter takes the value by reference.
	/// </summary>
	[SpecialName]
	[DispId(1745027072)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	int get_InstanceID();

	[SpecialName]
	[DispId(1745027072)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void set_InstanceID([In][Out] ref int p0);

	/// <summary>
	/// This is the getter of the property whose setter follows, both under DispId 1745027112.
	/// </summary>
	[SpecialName]
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	[DispId(1745027112)]
	string get_AccessVersion();

	[SpecialName]
	[DispId(1745027112)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void set_AccessVersion([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);

	/// <summary>
	/// This is the setter for get_JetProfile. Leave it in this last position, because moving it
	/// changes every slot from here on.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1745027086)]
	[SpecialName]
	void set_JetProfile([In][Out][MarshalAs(UnmanagedType.BStr)] ref string p0);
}
