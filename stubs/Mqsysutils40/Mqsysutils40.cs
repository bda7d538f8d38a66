// Stand-in for the Mqsysutils40 interop assembly (the Census system utilities): the types the MqCenX20 signatures name.
using System.Runtime.InteropServices;

namespace Mqsysutils40
{
    [ComImport, Guid("AE1E6A05-3DC8-42A2-82FF-D82C90E1FB55"), TypeLibType((short) 0x10d0)]
    public interface CMqComputer
    {
    }

    public enum cenLogEventTypeConstants
    {
    }
}
