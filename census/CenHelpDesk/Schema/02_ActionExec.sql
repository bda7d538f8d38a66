ALTER TABLE [dbo].[tblDts] ADD [nUserID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [dLastUpdateDate] DATETIME NULL;
ALTER TABLE [dbo].[tblDts] ADD [dUpdateTime] DATETIME NULL;
