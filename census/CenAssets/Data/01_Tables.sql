INSERT [dbo].[tblDts] ([nID], [tName], [Description]) VALUES (1, N'Assets record 1', N'Demo row')
