namespace MqUtilsNET
{
    /// <summary>
    /// A log file of the Census .NET parts (MqPop's message reader only declares one).
    /// </summary>
    public class MqFileLog
    {
    }
}
