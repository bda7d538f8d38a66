/*
 * Declares COM interop interfaces that let managed code call COM components. Through them it can
 * read a record's field value, list groups, format values for SQL where clauses, add and update
 * records, reach an application's data stores, projects and server location, and initialise and
 * prepare assets. Each interface is tied to its COM counterpart by its Guid attribute, and each
 * member by its DispId. Because the members are InternalCall with no managed body, the runtime
 * forwards every call to the COM object. Arguments and results marked Struct travel as VARIANTs
 * and strings as BSTRs, and ref parameters are marshalled both ways, so the COM side can overwrite
 * the caller's variables.
 */
using MqDBTools404;
using MqQUANORAActionExec;
using MqUtilsNET;
using MqWebAdapter;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqCenInt
{
    /// <summary>
    /// Returns one named field of the record with the given id as a VARIANT, so the caller receives
    /// a boxed object of whatever type the COM side stores for that field.
    /// </summary>
    [ComImport, Guid("5531851A-93A0-488D-AC8F-B2C96C388472")]
    public interface IMqERecordsMgr
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x68030007)]
        object GetValueOfField(
            [In] int lngRecordID,
            [In, MarshalAs(UnmanagedType.BStr)] string strFieldName);
    }
}
namespace MqCenInt
{
    [ComImport, Guid("CAE16113-36D6-4720-BB85-80CB39C119B8")]
    public interface IMqGroupMgr
    {
        /// <summary>
        /// Only arrGroupIDs is by reference, so it is the one argument the COM side can write back
        /// into; User can be left out and arrives as a missing VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x60030002)]
        object GetGroups(
            [In] bool blnGetAllGroups,
            [In, Optional, MarshalAs(UnmanagedType.Struct)] object User,
           [In, Optional, MarshalAs(UnmanagedType.Struct)] ref object arrGroupIDs);
        /// <summary>
        /// The users data source is passed as a late-bound IDispatch object rather than a typed
        /// interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030003)]
        void Initialize([In, MarshalAs(UnmanagedType.IDispatch)] object objUsersDS);
    }
}
namespace MqCenInt
{
    [ComImport, Guid("E87F8B72-2604-4710-A49B-A9747BDB2623")]
    public interface IMqSQLWhereHelper
    {
        /// <summary>
        /// The data type and provider type arguments are numeric codes whose meaning is fixed by
        /// the COM side; the result is returned as a BSTR ready to be placed in a where clause.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030002)]
        string FormatValue(
            [In, MarshalAs(UnmanagedType.BStr)] string strValue,
            [In] int lngDataType,
            [In] int lngExecuterProviderType,
            [In] bool fChoiceFieldsByValue);
    }
}
namespace MqCenX20
{
    using MqWebAdapter;

    [ComImport, Guid("A9D9C9F3-13F1-11D5-9798-0001032347A0")]
    public partial interface _CMqRecordsMgr
    {
        /// <summary>
        /// The record information and URL-decode flag are optional but passed by reference, so the
        /// COM side may rewrite both; the UTF-16 conversion flag defaults to false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030005)]
        int Add([In, Optional, Out, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In, Optional, Out, DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);
        /// <summary>
        /// The record id is in/out, so after the call the caller's variable holds whatever id the
        /// COM side wrote back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030006)]
        bool Update([In, Out, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformation, [In, Out] ref int lngRecordID, [In, Optional, Out, DefaultParameterValue(false)] ref bool blnUrlDecode, [In] bool blnConvertFieldValuesToUTF16ForSave = false);
    }
}
namespace MqCenX20
{
    using MqWebAdapter;

    [ComImport, Guid("0D8123F1-489E-4157-BB07-1024C1CF38F9")]
    public partial interface _IMqCenApp
    {
        /// <summary>
        /// These properties are read-only and return COM interface pointers, or a BSTR for the
        /// server location.
        /// </summary>
        [DispId(0x68030007)]
        CMqDataStoreCollection DataStores { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68030006)]
        string ServerLocation { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x68030004)]
        CMqProjectCollection Projects { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// The project is passed as a VARIANT by reference and the server-files flag is optional,
        /// and the COM side may change either before the opened project is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x6003000A)]
        CMqProject OpenProject(
            [In, Out, MarshalAs(UnmanagedType.Struct)] ref object project,
            [In, Out, Optional] ref bool fServerFiles);

        [DispId(0x68030000)]
        CMqProject CurrentProject { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
namespace MqCenX20
{
    [ComImport, Guid("32019109-E076-4281-BDF7-D872D0E401C6")]
    public partial interface _IMqRecordsMgr
    {
        /// <summary>
        /// Compared with the other Update, this adds an only-if-changed option and an in/out flag
        /// through which the COM side reports whether the record was actually written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030003)]
        bool Update(
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strRecordInformations,
            [In, Out] ref int lngRecordID,
            [In, Out, Optional, DefaultParameterValue(false)] ref bool blnUrlDecode,
            [In, Optional, DefaultParameterValue(false)] bool blnConvertFieldValuesToUTF16ForSave,
            [In, Optional, DefaultParameterValue(false)] bool blnOnlyUpdateIfChanged,
            [In, Out, Optional, DefaultParameterValue(false)] ref bool blnRecordUpdated);

        /// <summary>
        /// Takes the record id and the field-name list by reference and returns the requested field
        /// values as a BSTR; the condition field name and condition value may be omitted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(0x60030008)]
        string GetInfo(
            [In, Out] ref int lngRecordID,
            [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strFieldsName,
            [In, Optional, MarshalAs(UnmanagedType.BStr)] string strConditionFieldName,
            [In, Optional, MarshalAs(UnmanagedType.Struct)] object varConditionValue);
    }

}
namespace MqCensusWeb65
{
    using MqWebAdapter;

    /// <summary>
    /// Asset object interface whose initialisation receives the application interface declared
    /// above.
    /// </summary>
    [ComImport, Guid("1754713C-829E-414D-9E99-2F8A816C59AD")]
    public interface _CMqAsset
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030000)]
        bool Initialize([In, MarshalAs(UnmanagedType.Interface)] MqCenX20._IMqCenApp objCenApp);
        /// <summary>
        /// The asset id is optional and lngEventualAssignType defaults to 0, so a caller can pass
        /// only the base asset type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030003)]
        int Prepare([In] int lngBaseAssetType, [In, Optional] int lngAssetIDToUse, [In] int lngEventualAssignType = 0);
    }
}
