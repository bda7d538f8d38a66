/*
 * Numeric setting codes for the session's setting lookup; each member has an explicit value, and
 * the values are not contiguous.
 */
namespace MqCenX20
{
    public enum cenSetting
    {
        cenMonitorInterval = 1,
        cenSendShutdownMessage = 2,
        cenBackupFilesWhenReplacing = 3,
        cenSMTPserver = 4,

        cenTimeoutInterval = 6,

        /// <summary>
        /// The expression evaluates to 301, outside the low range of the general settings and below
        /// the 410–417 block.
        /// </summary>
        cenDeleteAttachments = 3*100 + 1,
        ddsHDProject = 410,
        ddsCMProject = 411,
        ddsConnInfoFile = 412,
        ddsIntegrationUser = 413,
        ddsIntegrationPassword = 414,
        ddsActionPendingExecutionStatus = 415,
        ddsActionExecutionMode = 416,
        ddsSimpleEmployment = 417,

    };
}
