CREATE TABLE [dbo].[tblUserSignature] (
    [nUserID] INT NOT NULL,
    [tSignature] NVARCHAR(255) NOT NULL
);
CREATE TABLE [dbo].[tblUserOptions] (
    [nSettingID] INT NOT NULL,
    [nUserID] INT NOT NULL,
    [tValue] NVARCHAR(MAX) NULL
);
CREATE TABLE [dbo].[tblSecurity] (
    [nFeature] INT NOT NULL,
    [nObjectID] INT NOT NULL,
    [nGroupID] INT NOT NULL
);
CREATE TABLE [dbo].[tblDashboardWidgets] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tTitle] NVARCHAR(255) NOT NULL,
    [nHeight] INT NOT NULL,
    [tPath] NVARCHAR(255) NOT NULL,
    [tLibraryImage] NVARCHAR(255) NULL,
    [tDescription] NVARCHAR(MAX) NULL,
    [bOptional] BIT NOT NULL,
    [bTemplateWidget] BIT NOT NULL,
    [tSubTitle] NVARCHAR(255) NULL,
    [nQueryID] INT NULL,
    [nSecondaryQueryID] INT NULL,
    [nFieldID] INT NULL,
    [nViewID] INT NOT NULL
);
