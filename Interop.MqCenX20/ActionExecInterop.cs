/*
 * COM interop declarations for the Census components. CMqAsset lets C# create a CensusAsset object
 * with `new`. The _IMqRecordsMgr members here pass the project name, user and password with every
 * call.
 */
namespace MqCensusWeb65
{
    using System.Runtime.InteropServices;

    [ComImport, CoClass(typeof(MqCenX20.CensusAsset)), Guid("1754713C-829E-414D-9E99-2F8A816C59AD")]
    public interface CMqAsset : _CMqAsset
    {
    }
}
namespace MqRules
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("5E1C8D0B-3B7A-4C55-9E0A-6B8E0C4D2F11"), TypeLibType((short) 0x10c0)]
    public interface MqParserItem
    {
    }
}
namespace MqCenX20
{
    using System.Runtime.InteropServices;

    public partial interface _IMqRecordsMgr
    {
        /// <summary>
        /// Unlike the other Add of _IMqRecordsMgr, this one takes all four strings by value and
        /// carries the credentials itself, so it needs no earlier Initialize call on the same
        /// object.
        /// </summary>
        [DispId(0x60030010)]
        int Add([In, MarshalAs(UnmanagedType.BStr)] string strXmlRecord, [In, MarshalAs(UnmanagedType.BStr)] string strProject, [In, MarshalAs(UnmanagedType.BStr)] string strUser, [In, MarshalAs(UnmanagedType.BStr)] string strPassword);
        /// <summary>
        /// Returns, as one BSTR, the named fields of the record with that ID, looked up in the
        /// given project with the given credentials.
        /// </summary>
        [DispId(0x60030011)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetInfo([In] int lngRecordID, [In, MarshalAs(UnmanagedType.BStr)] string strFieldNames, [In, MarshalAs(UnmanagedType.BStr)] string strProject, [In, MarshalAs(UnmanagedType.BStr)] string strUser, [In, MarshalAs(UnmanagedType.BStr)] string strPassword);
    }
}
