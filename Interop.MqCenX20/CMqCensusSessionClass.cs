/*
 * Declares the creatable COM class for a census session. Constructing it with new asks COM to
 * create the object registered under this class GUID, and each extern member forwards its call to
 * that object. ClassInterfaceType.None means no class interface is generated, so callers reach the
 * object through the interfaces listed on the class. The session members reuse the DispIds of
 * CMqCensusSession___v0 and ___v1.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using MqCenInt;

namespace MqCenX20;

[Guid("28298B22-6388-47FA-B048-AB38D6107D46")]
[ClassInterface(ClassInterfaceType.None)]
[TypeLibType(2)]
[ComImport]
public class CMqCensusSessionClass : _CMqCensusSession, CMqCensusSession, _IMqCenApp, IMqCachedInput
{
	[DispId(1610809374)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	extern public virtual void CloseSession();

	[return: MarshalAs(UnmanagedType.BStr)]
	[DispId(1610809375)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	extern public virtual string GetSettingValue([In][Out] ref cenSetting lngSettingID);

	[DispId(1610809376)]
	[MethodImpl(MethodImplOptions.InternalCall)]
	extern public virtual void SetSettingValue([In][Out] ref cenSetting lngSettingID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strValue);

	[MethodImpl(MethodImplOptions.InternalCall)]
	[DispId(1610809422)]
	[return: MarshalAs(UnmanagedType.BStr)]
	extern public virtual string CensusIniServer([In][MarshalAs(UnmanagedType.BStr)] string strServerLocation);

	/// <summary>
	/// The project argument is marshaled as a VARIANT by reference, so the callee can accept any
	/// VARIANT-compatible value and overwrite it. The result is a CMqProject.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	[return: MarshalAs(UnmanagedType.Interface)]
	extern public virtual CMqProject OpenProject([In][Out][MarshalAs(UnmanagedType.Struct)] ref object project, [In][Out][Optional] ref bool fServerFiles);

	/// <summary>
	/// SessionInfo travels as a VARIANT. All four arguments are in/out, so the callee may change
	/// any of them.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	extern public virtual bool OpenSession([In][Out][MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strPassword, [In][Out][MarshalAs(UnmanagedType.Struct)] ref object SessionInfo, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string strRegistryProfile);

	/// <summary>
	/// This explicit implementation is separate from the public CloseSession and is reached only
	/// through an _IMqCenApp reference.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	extern void _IMqCenApp.CloseSession();

	/// <summary>
	/// The cache argument is marshaled as IDispatch, so it must be an object COM can expose through
	/// that interface.
	/// </summary>
	[MethodImpl(MethodImplOptions.InternalCall)]
	extern public virtual void Initialize([In][MarshalAs(UnmanagedType.IDispatch)] object objCache);

	[MethodImpl(MethodImplOptions.InternalCall)]
	extern public virtual void Release();
	/// <summary>
	/// Authenticate carries the same DispId as in the session interfaces, while Signature has its
	/// own DispId.
	/// </summary>
	[DispId(1745027126)] extern public virtual bool Authenticate { get; set; }
	[DispId(1745027127)] extern public virtual string Signature { get; set; }
	extern public virtual string User { get; }
	extern public virtual string Password { get; }
	extern public virtual MqDBTools404.CMqDataStoreCollection DataStores { get; }
	extern public virtual string ServerLocation { get; }
	/// <summary>
	/// This takes an optional in/out flag, just like the manager interface's get_ClientLocation.
	/// </summary>
	extern public virtual string get_ClientLocation([In][Out][Optional] ref bool fFromRegistry);
	extern public virtual CMqProjectCollection Projects { get; }
	extern public virtual CMqFeatureCollection Features { get; }
	extern public virtual string SystemDB { get; }
	extern public virtual string RegProfile { get; }
	extern public virtual CMqProject CurrentProject { get; }
	extern public virtual CMqAuthenticator Authenticator { get; }
	extern public virtual CMqLicenseMgr LicenseMgr { get; set; }
	extern public virtual object Properties { get; set; }
}
