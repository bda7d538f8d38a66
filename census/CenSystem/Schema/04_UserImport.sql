CREATE TABLE [dbo].[tblLocation] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NOT NULL,
    [tCode] NVARCHAR(32) NULL
);
