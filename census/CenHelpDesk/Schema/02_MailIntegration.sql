CREATE TABLE [dbo].[tblMailIntegration] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NOT NULL,
    [fEnabled] BIT DEFAULT '1' NOT NULL,
    [tEMailAddress] NVARCHAR(255) NULL,
    [tHostname] NVARCHAR(255) NULL,
    [nPort] INT NULL,
    [tMailbox] NVARCHAR(255) NULL,
    [tPassword] NVARCHAR(255) NULL,
    [fUseSSL] BIT DEFAULT '0' NOT NULL,
    [dTimeStamp] DATETIME NULL,
    [nIntegrityMemory] INT NULL
);
CREATE TABLE [dbo].[tblMailRecentlySeen] (
    [nIntegrationID] INT NOT NULL,
    [tUID] NVARCHAR(255) NOT NULL,
    [dMessageDate] DATETIME NULL,
    [dEmailUTCDate] DATETIME NULL,
    [nStatus] INT NOT NULL
);
ALTER TABLE [dbo].[tblDts] ADD [Recipients] NVARCHAR(MAX) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Attachments] NVARCHAR(MAX) NULL;
