// Stand-in for the MqDBTools404 interop assembly (the Census data-store library): the types and members the project uses.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqDBTools404
{
    [ComImport, Guid("B49ED25C-8861-46C5-BEA4-FE3A6F10983D"), TypeLibType((short) 0x10d0)]
    public interface CMqDataStoreCollection
    {
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        Array ItemsArray();
        [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_VARIANT)]
        Array Keys();
    }

    [ComImport, Guid("5D7E8EC0-8EEB-49A4-9013-BEB24B710F31"), TypeLibType((short) 0x10d0)]
    public interface CMqDataStore
    {
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ADODB.Connection GetConnection([In, Out, Optional] ref cenDSConnectionReturnEnum lngReturn);
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ConnectionString();
        [DispId(0x68030002)]
        string DataStoreName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] get; }
        [DispId(0x68030003)]
        cenDataStoreType DataStoreType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030003)] get; }
        [DispId(0x68030004)]
        cenProviderType GeneralProviderType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030004)] get; }
    }

    [ComImport, Guid("CBF4132F-7EEE-4E88-97C4-81CC6EF0D222"), TypeLibType((short) 0x10d0)]
    public interface CMqFieldCollection
    {
    }

    [ComImport, Guid("06999FF4-034C-4AB8-AAF5-A0049D1FCBEE"), TypeLibType((short) 0x10d0)]
    public interface CMqField
    {
        [DispId(0x68030000)]
        string FieldName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030000)] get; }
        [DispId(0x68030001)]
        string TableName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030001)] get; }
        [DispId(0x68030002)]
        cenDataStoreType TableDSType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x68030002)] get; }
    }

    [ComImport, Guid("3B3B4F6B-FFC9-497B-AF2A-027A22247547"), TypeLibType((short) 0x10d0), CoClass(typeof(CMqLookupValColClass))]
    public interface CMqLookupValCol
    {
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref CMqDataStore dsLookup, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strTableName, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFilter);
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        void Load();
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        int GetFirstIDFromName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strName, [In, Out] ref int lngStartIndex);
    }

    [ComImport, Guid("C9232344-EC75-47CD-935C-9DA8C5ADFE60"), TypeLibType((short) 0x10d0), CoClass(typeof(CMqSQLServerClass))]
    public interface CMqSQLServer
    {
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        bool LogInSA([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strErrMsg, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strServer, [In, Out] ref bool fWindowsAuth);
        [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)]
        bool LogIn([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strUser, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strPassword, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strDatabase, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strServer);
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        int RunStoredProcedureOneResult([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strSQL);
        [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)]
        bool RunStoredProcedureNoResults([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strSQL, [In, Out] ref bool fFutureUse, [In, Out] ref int lngFutureUse1, [In, Out] ref int lngFutureUse2);
    }

    public enum cenDataStoreType
    {
        ddtLicense = 8,
        cenDSDataStore = 0x20,
        cenDataStoreTypeActive = 0x20,
        cenLocalLog = 0x400,
        cenStdActions = 0x2000,
        cenDSActions = 0x2000,
        cenDataStoreTypeDraft = 0x4000
    }

    public enum cenProviderType
    {
        cenADOProvider = 1,
        cenSQLServerNative = 251677696
    }

    public enum cenDSConnectionReturnEnum
    {
        cenDSConnectionReturnNull = 0,
        cenReturnADO = 1,
        adcOpen = 1,
        cenDSEnsureOpenConnection = 2,
        cenDSConnectionCreated = 4
    }
}
