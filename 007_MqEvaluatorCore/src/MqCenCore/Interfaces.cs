namespace MqCenX20
{
    public enum cenSetting
    {
        cenMonitorInterval = 1,
        cenSendShutdownMessage = 2,
        cenBackupFilesWhenReplacing = 3,
        cenSMTPserver = 4,

        cenTimeoutInterval = 6,

        cenDeleteAttachments = 3*100 + 1,

    };
}
