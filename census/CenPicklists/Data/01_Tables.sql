INSERT [dbo].[tblDts] ([nID], [tName], [Description]) VALUES (1, N'Picklists record 1', N'Demo row')
