ALTER TABLE [dbo].[tblUser] ADD [tUID] NVARCHAR(64) NULL;
ALTER TABLE [dbo].[tblUser] ADD [Location] INT NULL;
ALTER TABLE [dbo].[tblUser] ADD [Supervisor] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblUser] ADD [State] INT NULL;
ALTER TABLE [dbo].[tblUser] ADD [Authentication] INT NULL;
CREATE VIEW [dbo].[tblGroup] AS SELECT [nID], [tName] FROM [tblGroups];
