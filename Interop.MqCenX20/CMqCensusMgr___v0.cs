/*
 * Declares a COM interface through which managed code calls an unmanaged object. The runtime
 * routes every call through COM interop, so nothing here holds logic or state. Strings cross as
 * BSTRs and objects as interface pointers. Most parameters are ref with In and Out, so the callee
 * can overwrite the caller's variable. Properties that take arguments, or that pass their value by
 * ref, appear as paired get_ and set_ methods instead of C# properties.
 */
namespace MqCenX20
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using ADODB;
	using DAO;
	using MqSQL10;
	using Mqsysutils40;
	using MqDBTools404;
	using VBA;
	using MqCenInt;
	
	/// <summary>
	/// The Guid must equal the identifier of the interface the unmanaged object implements.
	/// ComImport makes the runtime query the COM object for it rather than look for managed code.
	/// </summary>
	[Guid("E8C8E1B6-F0AA-11D4-9773-0001032347A0")]
	[TypeLibType((short)16)]
	[ComImport]
	public interface CMqCensusMgr___v0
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
		/// This is an accessor method rather than a property because it takes an argument. The
		/// Connection goes both ways, so the callee may hand back a different Connection in the
		/// caller's variable.
		/// </summary>
		[SpecialName]
		[DispId(1745027091)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CMqFeatureCollection get_Features([In] [Out] [Optional] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnFeatures);

		[SpecialName]
		[DispId(1745027090)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CMqProjectCollection get_Projects([In] [Out] [Optional] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnProjects);

		/// <summary>
		/// The getter and setter carry the property's DispId, which is how late-bound COM callers
		/// see them as one property.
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
		/// Both Database references are passed In and Out, so after the call either caller variable
		/// may point to a different object.
		/// </summary>
		[DispId(1610809367)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		short AttachStartupTables([In] [Out] [MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCensus, [In] [Out] [MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbCenslib);

		[DispId(1745027087)]
		string CurrentProfile
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027087)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// This getter pairs with set_JetProfile at the end of the interface. Both must keep the
		/// same DispId and their current positions.
		/// </summary>
		[DispId(1745027086)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string get_JetProfile();

		[DispId(1610809369)]
		[MethodImpl(MethodImplOptions.InternalCall)]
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
		/// lngProjectID is by ref, so the callee can write a new value back into the caller's int.
		/// </summary>
		[DispId(1610809371)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool OpenProject([In] [Out] ref int lngProjectID, [In] [Out] [Optional] ref bool fServerFiles);

		[DispId(1745027084)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		string get_DefaultProjectName();

		/// <summary>
		/// The value is taken by ref, so callers must pass a string variable. That is also why this
		/// cannot be an ordinary C# property setter.
		/// </summary>
		[DispId(1745027084)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_DefaultProjectName([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string p0);

		[DispId(1745027083)]
		string CurrentUser
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027083)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1745027082)]
		string Password
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027082)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		[DispId(1745027081)]
		MqDBTools404.CMqDataStoreCollection DataStores
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027081)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(1745027080)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		string get_ClientLocation([In] [Out] [Optional] ref bool fFromRegistry);

		[DispId(1745027079)]
		string ServerLocation
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027079)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Only the user name and password are required; the remaining arguments are marked
		/// Optional.
		/// </summary>
		[DispId(1610809374)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		bool InitializeCensusApplication([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string strPassword, [In] [Out] [Optional] [MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection cnApplicationDS, [In] [Out] [Optional] [MarshalAs(UnmanagedType.Interface)] ref DAO.Database dbApplicationDS, [In] [Out] [Optional] [MarshalAs(UnmanagedType.BStr)] ref string strProfile, [In] [Out] [Optional] [MarshalAs(UnmanagedType.Interface)] ref DAO.Workspace wksClient, [In] [Out] [Optional] [MarshalAs(UnmanagedType.BStr)] ref string strLibraryName);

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
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027077)]
			[param: In]
			set;
		}

		/// <summary>
		/// The setting identifier goes by ref even though it is an enum, so callers must pass a
		/// variable.
		/// </summary>
		[DispId(1610809376)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetSettingValue([In] [Out] ref cenSetting lngSettingID);

		[DispId(1610809377)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetSettingValue([In] [Out] ref cenSetting lngSettingID, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string strValue);

		/// <summary>
		/// blnEscapeSQL and lngExecuterProviderType are by value with defaults. When a caller omits
		/// them, the compiler writes true and the provider value 1 into the calling code. Changing
		/// these defaults therefore affects only callers that are recompiled.
		/// </summary>
		[DispId(1610809378)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetGroupNames([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In] [Out] [Optional] ref short intNumberOFGroups, [In] bool blnEscapeSQL = true, [In] MqDBTools404.cenProviderType lngExecuterProviderType = (MqDBTools404.cenProviderType)1);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809379)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string RDBMS();

		[DispId(1745027076)]
		Mqsysutils40.CMqComputer LocalComputer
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
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027074)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// A call without an argument uses cenHelpTypeUser, taken from DefaultParameterValue.
		/// </summary>
		[DispId(1610809380)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string HelpFileName([In] [Out] [Optional] [DefaultParameterValue(cenHelpTypeEnum.cenHelpTypeUser)] ref cenHelpTypeEnum lngHelpType);

		[DispId(1610809381)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void SetAutoRepairFlag([In] [Out] ref bool fSkipAutoRepair);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1610809382)]
		void SetLogonUser();

		/// <summary>
		/// Only the message is required; the error object and event type are Optional.
		/// </summary>
		[DispId(1610809383)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void MqLogEvent([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string strMsg, [In] [Out] [Optional] [MarshalAs(UnmanagedType.Interface)] ref VBA.ErrObject oError, [In] [Out] [Optional] ref Mqsysutils40.cenLogEventTypeConstants lngEventType);

		[DispId(1745027073)]
		cenConfigurationModes ConfigurationMode
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1745027073)]
			get;
		}

		/// <summary>
		/// get_InstanceID and set_InstanceID share one DispId. The setter takes its value by ref,
		/// so it cannot be a plain C# property.
		/// </summary>
		[DispId(1745027072)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		int get_InstanceID();

		[SpecialName]
		[DispId(1745027072)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_InstanceID([In] [Out] ref int p0);

		/// <summary>
		/// This accessor pair uses a DispId outside the sequence of the other members. Both halves
		/// must keep that same value.
		/// </summary>
		[DispId(1745027112)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		[SpecialName]
		string get_AccessVersion();

		[DispId(1745027112)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[SpecialName]
		void set_AccessVersion([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string p0);

		/// <summary>
		/// This setter sits apart from get_JetProfile and must stay last so its vtable slot does
		/// not move.
		/// </summary>
		[SpecialName]
		[DispId(1745027086)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void set_JetProfile([In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string p0);
	}
}
