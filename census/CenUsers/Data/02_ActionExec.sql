INSERT [dbo].[tblUser] ([nID], [tName], [tFullName], [tEmail], [Employment_Status]) VALUES (4, N'mjones', N'Mary Jones', N'mjones@census.example', 1)
INSERT [dbo].[tblUser_Employment] ([nID], [Job_Position], [Job_Title], [Department], [Unit], [End_Date], [End_Time], [Employment_Status]) VALUES (4, 10, 20, 30, 40, N'2026-01-31 00:00:00', N'1899-12-30 17:00:00', 1)
INSERT [dbo].[tblUser_Employment] ([nID], [Job_Position], [Job_Title], [Department], [Unit], [Employment_Status]) VALUES (4, 11, 21, 30, 40, 1)
