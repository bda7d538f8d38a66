CREATE TABLE [dbo].[tblDtsFields] (
    [nProjectID] INT NOT NULL,
    [nID] INT NOT NULL,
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
CREATE TABLE [dbo].[tblDtsFieldValueTables] (
    [nID] INT NOT NULL,
    [tSourceTableName] NVARCHAR(128) NOT NULL,
    [nDSType] INT NOT NULL,
    [tName] NVARCHAR(128) NULL,
    [tCaption] NVARCHAR(255) NULL,
    [fChoiceOrder] BIT DEFAULT '0' NOT NULL,
    [fEditable] BIT DEFAULT '1' NOT NULL,
    [fFilterContext] BIT DEFAULT '0' NOT NULL,
    [nFilterProject] INT NULL
);
CREATE TABLE [dbo].[tblStatus] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tName] NVARCHAR(255) NOT NULL,
    [nChoiceID] INT NULL,
    [Short_Name] NVARCHAR(255) NULL
);
CREATE TABLE [dbo].[tblStatus_Alias] (
    [nId] INT NOT NULL,
    [tName] NVARCHAR(255) NOT NULL
);
