CREATE TABLE [dbo].[tblDts] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NULL,
    [Description] NVARCHAR(MAX) NULL
);
