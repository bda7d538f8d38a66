CREATE TABLE [dbo].[tblDtsFields] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tTableName] NVARCHAR(128) NULL,
    [nTableDSType] INT NULL,
    [tName] NVARCHAR(128) NOT NULL,
    [nDataViewID] INT NULL,
    [nDataType] INT NULL,
    [nDataSize] INT NULL,
    [tCaption] NVARCHAR(255) NULL,
    [fChoiceOrder] BIT DEFAULT '0' NOT NULL,
    [fRequired] BIT DEFAULT '0' NOT NULL,
    [tFieldValuesTable] NVARCHAR(128) NULL,
    [nValueTableDSType] INT NULL,
    [fEnabled] BIT DEFAULT '1' NOT NULL,
    [fKeepHistory] BIT DEFAULT '0' NOT NULL,
    [fCanQueryBy] BIT DEFAULT '1' NOT NULL,
    [fEditable] BIT DEFAULT '1' NOT NULL,
    [fVisible] BIT DEFAULT '1' NOT NULL,
    [nRelatedField] INT NULL,
    [tLabelCaption] NVARCHAR(255) NULL,
    [tAliasSourceTable] NVARCHAR(128) NULL,
    [tBoundControlName] NVARCHAR(128) NULL,
    [nDestinationTabID] INT NULL,
    [tWhere] NVARCHAR(MAX) NULL,
    [nRelationshipType] INT NULL,
    [nContainerType] INT NULL,
    [nControlType] INT NULL,
    [tValueTableIDFld] NVARCHAR(128) NULL,
    [tValueTableNameFld] NVARCHAR(128) NULL,
    [tOrigCaption] NVARCHAR(255) NULL
);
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
