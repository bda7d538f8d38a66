INSERT [dbo].[tblDts] ([nID], [tName], [Description]) VALUES (1, N'Records Configuration record 1', N'Demo row')
