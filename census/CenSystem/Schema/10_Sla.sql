CREATE TABLE [dbo].[tblSLA] (
    [nID] INT NOT NULL PRIMARY KEY,
    [nProjectID] INT NOT NULL,
    [tName] NVARCHAR(255) NOT NULL,
    [fActive] BIT DEFAULT '1' NOT NULL,
    [tWhere] NVARCHAR(MAX) NULL,
    [nMinutes] INT NOT NULL,
    [tEscalation] NVARCHAR(MAX) NOT NULL
);
CREATE TABLE [dbo].[tblSLARecords] (
    [nSLAID] INT NOT NULL,
    [nRecordID] INT NOT NULL,
    [dDue] DATETIME NULL,
    [dEscalated] DATETIME NULL
);
