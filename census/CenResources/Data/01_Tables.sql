INSERT [dbo].[tblDts] ([nID], [tName], [Description]) VALUES (1, N'Resources record 1', N'Demo row')
