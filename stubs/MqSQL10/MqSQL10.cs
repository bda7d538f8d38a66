// Stand-in for the MqSQL10 interop assembly (the Census SQL and macro library): the types and members the project uses.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MqSQL10
{
    [ComImport, Guid("EE6E6848-A19D-4DFB-8A77-065FE94C2D47"), TypeLibType((short) 0x10d0), CoClass(typeof(CMqMacroCollectionClass))]
    public interface CMqMacroCollection
    {
        [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)]
        void Initialize([In, Out, MarshalAs(UnmanagedType.Interface)] ref MqDBTools404.CMqDataStore dsMacros, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string strProjectFolder, [In, Out, MarshalAs(UnmanagedType.Struct)] ref object objCenApp);
    }

    [ComImport, Guid("08ECC9F6-460A-4873-837C-EA2232607007"), TypeLibType((short) 0x10d0)]
    public interface CMqSQLFieldCol
    {
    }

    [ComImport, Guid("5C005475-C23C-4FF6-9192-05DED6BCAEFE"), TypeLibType((short) 0x10d0)]
    public interface CMqSQLWhereHelper
    {
        [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string FormatValue([In, MarshalAs(UnmanagedType.BStr)] string strValue, [In] int lngDataType, [In] int lngExecuterProviderType, [In] bool fChoiceFieldsByValue);
    }
}
