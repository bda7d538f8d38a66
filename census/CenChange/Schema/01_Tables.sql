CREATE TABLE [dbo].[tblDts] (
    [nID] INT NOT NULL PRIMARY KEY,
    [Summary] NVARCHAR(255) NULL,
    [Comments] NVARCHAR(MAX) NULL,
    [nStateID] INT NULL,
    [Requester] NVARCHAR(255) NULL,
    [dCreated] DATETIME NULL
);
