// Stand-in for the DAO interop assembly (Data Access Objects): the types the MqCenX20 signatures name.
using System.Runtime.InteropServices;

namespace DAO
{
    [ComImport, Guid("00000071-0000-0010-8000-00AA006D2EA4")]
    public interface Database
    {
    }

    [ComImport, Guid("00000039-0000-0010-8000-00AA006D2EA4")]
    public interface Workspace
    {
    }
}
