// Stand-in for the VBA interop assembly (Visual Basic for Applications): the types the MqCenX20 signatures name.
using System.Runtime.InteropServices;

namespace VBA
{
    [ComImport, Guid("A4C46780-499F-101B-BB78-00AA00383CBB")]
    public interface ErrObject
    {
    }
}
