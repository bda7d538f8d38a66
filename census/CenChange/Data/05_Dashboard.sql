INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (3, N'Upgrade mail server', N'Weekend window', 1, N'jsmith', N'2026-12-03 08:15:00')
INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (4, N'Replace core switch', N'Done', 3, N'admin', N'2026-11-20 14:00:00')
INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (5, N'Patch VPN gateway', N'Done', 3, N'jsmith', N'2026-11-24 11:00:00')
INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (6, N'Move file shares', N'Done', 3, N'admin', N'2026-11-27 16:45:00')
