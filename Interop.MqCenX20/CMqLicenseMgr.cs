/*
 * Declares two COM interfaces through which managed code calls a license manager component. Each
 * has the same members, dispatch IDs and declaration order, under its own GUID. Calls go through
 * the runtime's COM interop: strings cross as BSTRs, object values as VARIANTs, and the data store
 * argument as a COM interface pointer of the MqDBTools404 CMqDataStore type. Almost every
 * parameter is passed by reference with In and Out, so the component may overwrite the caller's
 * variables and the new values come back after the call. Read-write properties appear as paired
 * get_ and set_ methods that share one dispatch ID.
 */
namespace MqCenX20
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// With no InterfaceType attribute the runtime treats this as a dual interface, so calls
    /// through the vtable follow the order in which members are declared here; moving, adding or
    /// removing a member shifts every later slot and routes calls to the wrong native method.
    /// </summary>
    [ComImport, TypeLibType((short) 0x10), ComConversionLoss, Guid("E8C8E1B0-F0AA-11D4-9773-0001032347A0")]
    public interface CMqLicenseMgr___v0
    {
        /// <summary>
        /// All seven arguments are ByRef, so the component may rewrite any of them on return,
        /// including the product ID and the version numbers the caller passed in.
        /// </summary>
        [DispId(0x60030006)]
        void InitializeLicenseMgr([In, Out, MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStore dsLicenses, [In, Out] ref int lngProductID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strCLSID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProductName, [In, Out] ref int lngMajorVersion, [In, Out] ref int lngMinorVersion, [In, Out] ref bool fProcessDemoLicense);
        /// <summary>
        /// Read-only property; the marshaller turns the returned BSTR into a managed string and
        /// releases the native copy.
        /// </summary>
        [DispId(0x68030005)]
        string LicenseKey { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x68030005)] get; }
        [DispId(0x68030004)]
        System.DateTime InstallationDate { [DispId(0x68030004)] get; }
        [DispId(0x68030003)]
        cenLicenseType LicenseType { [DispId(0x68030003)] get; }
        [DispId(0x68030002)]
        int TotalAvailableLicenses { [DispId(0x68030002)] get; }
        [DispId(0x68030001)]
        int ProductID { [DispId(0x68030001)] get; }
        /// <summary>
        /// The install date crosses as a string rather than a DateTime, and both strings and the
        /// reset flag are ByRef, so any of them may hold different values after the call.
        /// </summary>
        [DispId(0x60030007)]
        bool ValidateLicenseKey([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strLicenseKey, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strInstallDate, [In, Out] ref bool bResetDatesIfValid);
        /// <summary>
        /// The ref int lets the component hand a value back through lngInstanceIDOut, which the
        /// caller reads after the call returns along with the Boolean result.
        /// </summary>
        [DispId(0x60030008)]
        bool LogOn([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strComputerName, [In, Out] ref int lngInstanceIDOut, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectToUse, [In, Out] ref bool fAllowChangeLicenseKey, [In, Out] ref bool fRegisterSession);
        [DispId(0x60030009)]
        bool EnterLicenseKey();
        [DispId(0x6003000A)]
        int GetLicensesInUse();
        /// <summary>
        /// The trailing DateTime is a ref parameter that the type information also marks Optional.
        /// </summary>
        [DispId(0x6003000B)]
        bool AddUsrToLicenseUsageTable([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectToUse, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMachineName, [In, Out] ref int lngInstanceIDOut, [In, Out, Optional] ref System.DateTime dtTimeLoggedInOut);
        [DispId(0x68030000)]
        int ExpirationDays { [DispId(0x68030000)] get; }
        [DispId(0x6003000C)]
        bool LogOff([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strComputerName, [In, Out] ref int lngInstanceID);
        /// <summary>
        /// TimeOutInterval has only a setter here, so its value cannot be read back through this
        /// interface.
        /// </summary>
        [DispId(0x6803000D)]
        void set_TimeOutInterval([In, Out] ref int value);
        /// <summary>
        /// SessionInfo is read and written as a VARIANT, so whatever object is stored must be one
        /// the marshaller can convert to a VARIANT.
        /// </summary>
        [DispId(0x6803000E)]
        void set_SessionInfo([In, Out, MarshalAs(UnmanagedType.Struct)] ref object value);
        [DispId(0x6803000E)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_SessionInfo();
        /// <summary>
        /// ComputerName, InstanceID and ProjectToUse follow the same get_/set_ pairing, with each
        /// setter taking its value by reference.
        /// </summary>
        [DispId(0x68030011)]
        void set_ComputerName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string value);
        [DispId(0x68030011)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ComputerName();
        [DispId(0x68030010)]
        int get_InstanceID();
        [DispId(0x68030010)]
        void set_InstanceID([In, Out] ref int value);
        [DispId(0x6803000F)]
        void set_ProjectToUse([In, Out, MarshalAs(UnmanagedType.BStr)] ref string value);
        [DispId(0x6803000F)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ProjectToUse();
        /// <summary>
        /// varParams is an optional VARIANT passed by reference alongside the same data store
        /// interface type that InitializeLicenseMgr takes.
        /// </summary>
        [DispId(0x60030012)]
        bool Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStore dsLicenses, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object varParams);
    }


    /// <summary>
    /// Repeats the members of CMqLicenseMgr___v0 under a different GUID. The runtime queries the
    /// COM object for this GUID when code casts to this interface, so the two are not
    /// interchangeable even though their signatures match. Each declaration must still match the
    /// vtable order of its own native interface.
    /// </summary>
    [ComImport, TypeLibType((short) 0x10), Guid("1FED3B1F-3672-4587-BB62-D2CF2C732C41"), ComConversionLoss]
    public interface CMqLicenseMgr___v1
    {
        [DispId(0x60030006)]
        void InitializeLicenseMgr([In, Out, MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStore dsLicenses, [In, Out] ref int lngProductID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strCLSID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProductName, [In, Out] ref int lngMajorVersion, [In, Out] ref int lngMinorVersion, [In, Out] ref bool fProcessDemoLicense);
        [DispId(0x68030005)]
        string LicenseKey { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x68030005)] get; }
        [DispId(0x68030004)]
        System.DateTime InstallationDate { [DispId(0x68030004)] get; }
        [DispId(0x68030003)]
        cenLicenseType LicenseType { [DispId(0x68030003)] get; }
        [DispId(0x68030002)]
        int TotalAvailableLicenses { [DispId(0x68030002)] get; }
        [DispId(0x68030001)]
        int ProductID { [DispId(0x68030001)] get; }
        [DispId(0x60030007)]
        bool ValidateLicenseKey([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strLicenseKey, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strInstallDate, [In, Out] ref bool bResetDatesIfValid);
        [DispId(0x60030008)]
        bool LogOn([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strComputerName, [In, Out] ref int lngInstanceIDOut, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectToUse, [In, Out] ref bool fAllowChangeLicenseKey, [In, Out] ref bool fRegisterSession);
        [DispId(0x60030009)]
        bool EnterLicenseKey();
        [DispId(0x6003000A)]
        int GetLicensesInUse();
        [DispId(0x6003000B)]
        bool AddUsrToLicenseUsageTable([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectToUse, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strMachineName, [In, Out] ref int lngInstanceIDOut, [In, Out, Optional] ref System.DateTime dtTimeLoggedInOut);
        [DispId(0x68030000)]
        int ExpirationDays { [DispId(0x68030000)] get; }
        [DispId(0x6003000C)]
        bool LogOff([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUserName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strComputerName, [In, Out] ref int lngInstanceID);
        [DispId(0x6803000D)]
        void set_TimeOutInterval([In, Out] ref int value);
        [DispId(0x6803000E)]
        void set_SessionInfo([In, Out, MarshalAs(UnmanagedType.Struct)] ref object value);
        [DispId(0x6803000E)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_SessionInfo();
        [DispId(0x68030011)]
        void set_ComputerName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string value);
        [DispId(0x68030011)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ComputerName();
        [DispId(0x68030010)]
        int get_InstanceID();
        [DispId(0x68030010)]
        void set_InstanceID([In, Out] ref int value);
        [DispId(0x6803000F)]
        void set_ProjectToUse([In, Out, MarshalAs(UnmanagedType.BStr)] ref string value);
        [DispId(0x6803000F)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_ProjectToUse();
        /// <summary>
        /// Last member, so it occupies the final vtable slot; any member declared before it fixes
        /// the slot numbers of everything after it.
        /// </summary>
        [DispId(0x60030012)]
        bool Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStore dsLicenses, [In, Out, Optional, MarshalAs(UnmanagedType.Struct)] ref object varParams);
    }
}
