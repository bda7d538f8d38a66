ALTER TABLE [dbo].[tblDts] ADD [Priority] NVARCHAR(32) NULL
