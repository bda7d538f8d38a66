using MqWebAdapter;
using MqCenCore;
using ADODB;

namespace MqQUANORAActionExec
{
    /// <summary>
    /// Declares no members, so an instance carries no state or behavior.
    /// </summary>
    public class MqADActionInfo
    {

    } // end of MqADActionInfo class
}
