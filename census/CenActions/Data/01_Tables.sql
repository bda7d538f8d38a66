INSERT [dbo].[tblDts] ([nID], [tName], [Description]) VALUES (1, N'Actions record 1', N'Demo row')
