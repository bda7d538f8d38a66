CREATE TABLE [dbo].[tblUser] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NULL,
    [tPassword] NVARCHAR(255) NULL,
    [tFullName] NVARCHAR(255) NULL,
    [tEmail] NVARCHAR(255) NULL,
    [Employment_Status] INT NULL
);
CREATE TABLE [dbo].[tblGroups] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NOT NULL
);
CREATE TABLE [dbo].[tblGroupMembers] (
    [nGroupID] INT NOT NULL,
    [nUserID] INT NOT NULL
);
