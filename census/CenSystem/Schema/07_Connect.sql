CREATE TABLE [dbo].[tblWebViews] (
    [nViewID] INT NOT NULL PRIMARY KEY,
    [nProjectID] INT NOT NULL,
    [tViewName] NVARCHAR(255) NOT NULL
);
CREATE TABLE [dbo].[tblViewSessions] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tToken] NVARCHAR(64) NOT NULL,
    [tUserName] NVARCHAR(255) NOT NULL,
    [tProject] NVARCHAR(255) NOT NULL,
    [nViewID] INT NOT NULL
);
