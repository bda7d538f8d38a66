/*
 * Declares version 1 of the census session interface, with the same members, order and DispIds as
 * version 0 but its own GUID. It covers closing a session, settings keyed by cenSetting,
 * CensusIniServer, and the Authenticate, SkipSysMsgs and LogonType properties. Casting a COM
 * object to this type queries for this GUID, and the cast throws InvalidCastException if the
 * object lacks it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20;

[Guid("5EE5717A-C429-46D7-AB64-BF315E1739E2")]
[TypeLibType(16)]
[ComImport]
public interface CMqCensusSession___v1
{
	[DispId(1610809374)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	void CloseSession();

	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.BStr)]
	[DispId(1610809375)]
	string GetSettingValue([In][Out] ref cenSetting lngSettingID);

	[DispId(1610809376)]
	[MethodImpl(MethodImplOptions.InternalCall)]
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
	/// The location is an in-only BSTR, so nothing is written back; only the returned string
	/// carries the result.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809422)]
	[return: MarshalAs(UnmanagedType.BStr)]
	string CensusIniServer([In][MarshalAs(UnmanagedType.BStr)] string strServerLocation);

	/// <summary>
	/// SkipSysMsgs and LogonType are plain read/write ints whose setters pass the value in only.
	/// </summary>
	[DispId(1745027172)]
	int SkipSysMsgs
	{
		[DispId(1745027172)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		get;
		[MethodImpl(MethodImplOptions.InternalCall)]
		[param: In]
		[DispId(1745027172)]
		set;
	}

	[DispId(1745027196)]
	int LogonType
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1745027196)]
		get;
		[DispId(1745027196)]
		[param: In]
		[MethodImpl(MethodImplOptions.InternalCall)]
		set;
	}
}
