/*
 * Declares the managed bindings the runtime uses to call a COM licensing component and a COM
 * log-on component; none of these types has managed logic of its own. One licensing interface
 * covers setup from a CMqDataStore, checking or entering a key, reading license facts, and logging
 * sessions on and off. A creatable class and two log-on interfaces cover shutdown requests, user
 * queries, messaging and clearing locked users. Every call crosses into unmanaged code, with
 * strings marshalled as BSTRs and object values as VARIANTs. These interfaces carry no
 * InterfaceType attribute, so they default to dual: member order fixes each vtable layout, and the
 * DispIds serve late-bound callers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenX20
{
    // CMqLicenseMgr
    [ComImport]
    [Guid("CF07F6A8-03B4-4987-8DDF-293ADCC72651")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComConversionLossAttribute]
    public interface CMqLicenseMgr___v2
    {
        /// <summary>
        /// Declaration order, not DispId value, decides the vtable slot used for early-bound calls.
        /// This method takes the first slot after the inherited IDispatch methods, even though
        /// LicenseKey below has the higher DispId 1745027077. Inserting, removing or reordering
        /// members shifts every later slot, so calls reach the wrong native method. Every parameter
        /// is [In, Out] by ref, so callers must pass variables, and the component may overwrite any
        /// of them, including the demo flag.
        /// </summary>
        [DispId(1610809350)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InitializeLicenseMgr([In, Out, MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStore dsLicenses, [In, Out] ref int lngProductID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strCLSID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProductName, [In, Out] ref int lngMajorVersion, [In, Out] ref int lngMinorVersion, [In, Out] ref bool fProcessDemoLicense);

        [DispId(1745027077)]
        string LicenseKey { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// InstallationDate comes back as a DateTime, but ValidateLicenseKey takes the install date
        /// as a BSTR, so a caller validating with this value must convert it to a string first.
        /// </summary>
        [DispId(1745027076)]
        DateTime InstallationDate { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1745027075)]
        cenLicenseType LicenseType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1745027074)]
        int TotalAvailableLicenses { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1745027073)]
        int ProductID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Both strings and the reset flag are in/out, so whatever the component writes back
        /// replaces the caller's variables. The bool result is the only return value.
        /// </summary>
        [DispId(1610809351)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ValidateLicenseKey([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strLicenseKey, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strInstallDate, [In, Out] ref bool bResetDatesIfValid);

        /// <summary>
        /// LogOff takes the same user name, computer name and instance ID trio. The instance ID
        /// written back here through the in/out lngInstanceIDOut is the one that identifies this
        /// session in that call.
        /// </summary>
        [DispId(1610809352)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool LogOn([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strComputerName, [In, Out] ref int lngInstanceIDOut, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectToUse, [In, Out] ref bool fAllowChangeLicenseKey, [In, Out] ref bool fRegisterSession);

        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool EnterLicenseKey();

        [DispId(1610809354)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int GetLicensesInUse();

        /// <summary>
        /// Only the trailing DateTime is marked Optional, so the project, user, machine and
        /// instance ID must always be supplied.
        /// </summary>
        [DispId(1610809355)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool AddUsrToLicenseUsageTable([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectToUse, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMachineName, [In, Out] ref int lngInstanceIDOut, [In, Out, Optional] ref DateTime dtTimeLoggedInOut);

        [DispId(1745027072)]
        int ExpirationDays { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        [DispId(1610809356)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool LogOff([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strComputerName, [In, Out] ref int lngInstanceID);

        /// <summary>
        /// Property accessors here are declared as SpecialName methods, not C# properties, and each
        /// setter takes its value as an [In, Out] ref. A setter and a getter sharing one DispId,
        /// such as set_SessionInfo and get_SessionInfo, address the same COM property.
        /// TimeOutInterval has only a setter declared, so its value cannot be read back through
        /// this interface.
        /// </summary>
        [DispId(1745027085)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_TimeOutInterval([In, Out] ref int p0);

        /// <summary>
        /// SessionInfo travels as a VARIANT (UnmanagedType.Struct), so the boxed object must hold a
        /// VARIANT-compatible value, such as a number, string or array.
        /// </summary>
        [DispId(1745027086)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_SessionInfo([In, Out, MarshalAs(UnmanagedType.Struct)] ref object p0);

        [DispId(1745027086)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_SessionInfo();

        [DispId(1745027089)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_ComputerName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [DispId(1745027089)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ComputerName();

        /// <summary>
        /// InstanceID's getter returns by value, while its setter takes a ref int, so writing needs
        /// a variable rather than a literal.
        /// </summary>
        [DispId(1745027088)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int get_InstanceID();

        [DispId(1745027088)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_InstanceID([In, Out] ref int p0);

        [DispId(1745027087)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_ProjectToUse([In, Out, MarshalAs(UnmanagedType.BStr)] ref string p0);

        [DispId(1745027087)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ProjectToUse();

        /// <summary>
        /// Takes the same CMqDataStore as InitializeLicenseMgr but only one further argument, an
        /// optional VARIANT, instead of six typed ones.
        /// </summary>
        [DispId(1610809362)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStore dsLicenses, [In, Out, MarshalAs(UnmanagedType.Struct)] [Optional] ref object varParams);
    }

    // CMqLogOnMgr
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3FC29A32-4B83-4AA5-B527-CDAA81D4532C")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class CMqLogOnMgrClass : _CMqLogOnMgr, CMqLogOnMgr, MqCenInt.IMqLogonMgr
    {

        /// <summary>
        /// CMqLogOnMgrClass is creatable: constructing it with new asks COM to create the object
        /// whose CLSID is the class's Guid. Its extern members have no managed body; the runtime
        /// forwards each call to that COM object. This method takes the parent application as a
        /// typed _IMqCenApp by ref.
        /// </summary>
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool InitializeLogOnMgr([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);

        /// <summary>
        /// This overload takes shutdown type and scope as enums by ref and a single optional target
        /// object ID. The message, wait flag, user name and machine name are all in/out as well.
        /// </summary>
        [DispId(1610809345)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool RequestShutDown([In, Out] ref cenShutdownType lngShutdownType, [In, Out] ref cenShutdownScope lngShutdownScope, [In, Out, Optional] ref int lngTargetObjectID, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strShutdownMessage, [In, Out, Optional] ref bool fWaitUntilShutdown, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strMachineName);

        /// <summary>
        /// When lngLoggedInUserInfo is omitted, DefaultParameterValue supplies cenUserName. The
        /// result is a single BSTR, so information about several users has to come back inside that
        /// one string.
        /// </summary>
        [DispId(1610809352)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern string GetCurrentUsersInfo([In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strWhereClause, [In, Out, DefaultParameterValue(cenLoggedInUserInfo.cenUserName), Optional] ref cenLoggedInUserInfo lngLoggedInUserInfo);

        /// <summary>
        /// Returns nothing, so under the default HRESULT handling a failure surfaces only as a
        /// COMException.
        /// </summary>
        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern void SendMessage([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMachineNames, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMessage, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strServerName);

        /// <summary>
        /// The bool result is the only outcome reported; strWhere is in/out and may be rewritten by
        /// the component.
        /// </summary>
        [DispId(1610809354)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool DeleteLockedUsers([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strWhere);

        /// <summary>
        /// Takes the application object as a plain IDispatch by value, whereas InitializeLogOnMgr
        /// takes a typed _IMqCenApp by ref.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool Initialize([In, MarshalAs(UnmanagedType.IDispatch)] object objCenApplication);

        /// <summary>
        /// Differs from the other RequestShutDown in its parameter list. Type and scope go in by
        /// value as plain ints, and the targets come as one VARIANT, which can carry an array where
        /// the other overload takes a single int ID. A where-string, an IDispatch object and a
        /// VARIANT of receivers are in/out. Like Initialize above, it has no DispId attribute.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        public virtual extern bool RequestShutDown([In] int lngShutdownType, [In] int lngShutdownScope, [In, MarshalAs(UnmanagedType.Struct)] object arrTargetIDs, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strShutDownWhere, [In, Out, MarshalAs(UnmanagedType.IDispatch)] ref object objSDWebApp, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object arrReceivers);
    }

    /// <summary>
    /// CMqLogOnMgr___v0 and CMqLogOnMgr___v1 declare the same members with the same DispIds and
    /// signatures and differ only in Guid. COM selects an interface by that IID, so the cast a
    /// caller uses decides which one is queried. Each interface must keep this exact member order
    /// to match its own vtable.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComConversionLossAttribute]
    [Guid("E8C8E1B2-F0AA-11D4-9773-0001032347A0")]
    public interface CMqLogOnMgr___v0
    {
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool InitializeLogOnMgr([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);

        [DispId(1610809345)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool RequestShutDown([In, Out] ref cenShutdownType lngShutdownType, [In, Out] ref cenShutdownScope lngShutdownScope, [In, Out, Optional] ref int lngTargetObjectID, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strShutdownMessage, [In, Out, Optional] ref bool fWaitUntilShutdown, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strMachineName);

        [DispId(1610809352)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string GetCurrentUsersInfo([In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strWhereClause, [In, Out, DefaultParameterValue(cenLoggedInUserInfo.cenUserName), Optional] ref cenLoggedInUserInfo lngLoggedInUserInfo);

        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SendMessage([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMachineNames, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMessage, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strServerName);

        [DispId(1610809354)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool DeleteLockedUsers([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strWhere);

        /// <summary>
        /// ExcludeInstanceIds is write-only here, and its value goes in as an in/out VARIANT.
        /// </summary>
        [DispId(1745027083)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_ExcludeInstanceIds([In, Out, MarshalAs(UnmanagedType.Struct)] ref object p0);

        /// <summary>
        /// Unlike the ref-based setters, ExcludedDS is a real C# property. Its setter passes the
        /// VARIANT in only, so nothing the component changes comes back through the argument.
        /// </summary>
        [DispId(1745027084)]
        object ExcludedDS { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

    [ComConversionLossAttribute]
    [Guid("69F07098-EA5B-4110-B438-F31A0ABBDBB5")]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComImport]
    public interface CMqLogOnMgr___v1
    {
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool InitializeLogOnMgr([In, Out, MarshalAs(UnmanagedType.Interface)] ref _IMqCenApp ParentApplication);

        [DispId(1610809345)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool RequestShutDown([In, Out] ref cenShutdownType lngShutdownType, [In, Out] ref cenShutdownScope lngShutdownScope, [In, Out, Optional] ref int lngTargetObjectID, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strShutdownMessage, [In, Out, Optional] ref bool fWaitUntilShutdown, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strMachineName);

        [DispId(1610809352)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string GetCurrentUsersInfo([In, Out, MarshalAs(UnmanagedType.BStr), Optional] ref string strWhereClause, [In, Out, DefaultParameterValue(cenLoggedInUserInfo.cenUserName), Optional] ref cenLoggedInUserInfo lngLoggedInUserInfo);

        [DispId(1610809353)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SendMessage([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMachineNames, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMessage, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strServerName);

        [DispId(1610809354)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool DeleteLockedUsers([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strWhere);

        [DispId(1745027083)]
        [SpecialName]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void set_ExcludeInstanceIds([In, Out, MarshalAs(UnmanagedType.Struct)] ref object p0);

        /// <summary>
        /// Same pair as in the interface above: a write-only VARIANT setter for excluded instance
        /// IDs and a readable, writable ExcludedDS whose setter passes its value in only.
        /// </summary>
        [DispId(1745027084)]
        object ExcludedDS { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }
}
