CREATE TABLE [dbo].[tblQueries] (
    [nID] INT NOT NULL PRIMARY KEY,
    [nProjectID] INT NOT NULL,
    [tName] NVARCHAR(255) NOT NULL,
    [tWhere] NVARCHAR(MAX) NULL,
    [tFields] NVARCHAR(255) NULL
);
CREATE TABLE [dbo].[tblViews] (
    [nID] INT NOT NULL PRIMARY KEY,
    [nProjectID] INT NOT NULL,
    [tName] NVARCHAR(255) NOT NULL,
    [tURL] NVARCHAR(255) NOT NULL
);
CREATE TABLE [dbo].[tblViewGroups] (
    [nViewID] INT NOT NULL,
    [nGroupID] INT NOT NULL
);
