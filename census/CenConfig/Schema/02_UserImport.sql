ALTER TABLE [dbo].[tblDts] ADD [mFilter] NVARCHAR(MAX) NULL;
ALTER TABLE [dbo].[tblDts] ADD [bAddNew] BIT NULL;
ALTER TABLE [dbo].[tblDts] ADD [bSynch] BIT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nMailExt] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nImportAuthType] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nImportType] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nProjectID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [tUniqueFields] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [nImportSrc] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Enabled] BIT NULL;
ALTER TABLE [dbo].[tblDts] ADD [LastRun] NVARCHAR(64) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Interval] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [ClientID] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [TenantID] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [SecretKey] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [ADInstance] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [TotalAdded] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [TotalSynchronized] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [TotalImported] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Errors] INT NULL;
CREATE TABLE [dbo].[tblImp_MappingField] (
    [nID] INT NOT NULL,
    [tInternalFieldName] NVARCHAR(128) NULL,
    [tInternalTableName] NVARCHAR(128) NULL,
    [nInternalDSID] INT NULL,
    [tExternalFieldName] NVARCHAR(128) NULL,
    [nValueTableID] INT NULL,
    [tExternalFieldFormat] NVARCHAR(128) NULL,
    [bForeignKey] BIT NULL,
    [bSyncOnlyNewRecord] BIT NULL,
    [nCVLookupMode] INT NULL,
    [nFieldID] INT NULL
);
CREATE TABLE [dbo].[tblImp_DefaultValue] (
    [nID] INT NOT NULL,
    [tInternalFieldName] NVARCHAR(128) NULL,
    [tInternalTableName] NVARCHAR(128) NULL,
    [nInternalDSID] INT NULL,
    [tDefaultValue] NVARCHAR(MAX) NULL,
    [tConditionField] NVARCHAR(128) NULL,
    [tConditionValue] NVARCHAR(MAX) NULL,
    [nFieldID] INT NULL,
    [nConditionIndex] INT NULL,
    [nCVLookupMode] INT NULL
);
CREATE TABLE [dbo].[tblImp_MappingGroup] (
    [nID] INT NOT NULL,
    [ExternalGroupName] NVARCHAR(255) NOT NULL,
    [InternalGroupName] NVARCHAR(255) NOT NULL
);
