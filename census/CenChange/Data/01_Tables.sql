INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (1, N'Printer out of toner', N'Second floor printer', 1, N'jsmith', N'2026-12-01 09:00:00')
INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (2, N'New laptop', N'For the new starter', 2, N'admin', N'2026-12-02 10:30:00')
