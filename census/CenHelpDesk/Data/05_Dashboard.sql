INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (3, N'Password reset', N'Locked out after the holidays', 1, N'jsmith', N'2026-12-03 08:15:00')
INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (4, N'Monitor flickers', N'Replaced the cable', 3, N'admin', N'2026-11-20 14:00:00')
INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (5, N'VPN access', N'Granted', 3, N'jsmith', N'2026-11-24 11:00:00')
INSERT [dbo].[tblDts] ([nID], [Summary], [Comments], [nStateID], [Requester], [dCreated]) VALUES (6, N'Mailbox full', N'Quota raised', 3, N'admin', N'2026-11-27 16:45:00')
