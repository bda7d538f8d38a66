INSERT [dbo].[tblGroups] ([nID], [tName]) VALUES (4, N'Engineering')
