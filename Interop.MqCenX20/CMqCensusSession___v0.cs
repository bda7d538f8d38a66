/*
 * Declares version 0 of the census session interface: closing the session, reading and writing
 * settings by cenSetting key, CensusIniServer, and the Authenticate, SkipSysMsgs and LogonType
 * properties, each forwarded through COM. Its members and DispIds match CMqCensusSession___v1;
 * only the GUID differs. So the interface a caller casts to decides which version the object is
 * queried for.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20;

[Guid("E8C8E1C7-F0AA-11D4-9773-0001032347A0")]
[TypeLibType(16)]
[ComImport]
public interface CMqCensusSession___v0
{
	[DispId(1610809374)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void CloseSession();

	[return: MarshalAs(UnmanagedType.BStr)]
	[DispId(1610809375)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	string GetSettingValue([In][Out] ref cenSetting lngSettingID);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809376)]
	void SetSettingValue([In][Out] ref cenSetting lngSettingID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strValue);

	[DispId(1745027126)]
	bool Authenticate
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027126)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027126)]
		set;
	}

	/// <summary>
	/// The server location is passed in only, unlike the by-reference arguments elsewhere, so
	/// changes made by the callee are not returned.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809422)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string CensusIniServer([In][MarshalAs(UnmanagedType.BStr)] string strServerLocation);

	[DispId(1745027172)]
	int SkipSysMsgs
	{
		[DispId(1745027172)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027172)]
		set;
	}

	/// <summary>
	/// The setter passes the int in only.
	/// </summary>
	[DispId(1745027196)]
	int LogonType
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027196)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027196)]
		[param: In]
		set;
	}
}
