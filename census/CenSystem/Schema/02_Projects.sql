CREATE TABLE [dbo].[tblProjects] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NOT NULL,
    [nTemplateID] INT NOT NULL,
    [tMainTable] NVARCHAR(128) NOT NULL,
    [fSLA] BIT DEFAULT '0' NOT NULL,
    [fMailIntegration] BIT DEFAULT '0' NOT NULL
);
CREATE TABLE [dbo].[tblDataStores] (
    [nProjectID] INT NOT NULL,
    [nDSType] INT NOT NULL,
    [tDatabase] NVARCHAR(128) NOT NULL
);
CREATE TABLE [dbo].[tblSettings] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NULL,
    [tValue] NVARCHAR(MAX) NULL
);
CREATE TABLE [dbo].[tblProjectProperties] (
    [nProjectID] INT NOT NULL,
    [tName] NVARCHAR(128) NOT NULL,
    [tValue] NVARCHAR(MAX) NULL
);
