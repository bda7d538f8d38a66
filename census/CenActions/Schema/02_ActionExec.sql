ALTER TABLE [dbo].[tblDts] ADD [tBriefDescription] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Event_Type] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Action_Type] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nStateID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nSubstateID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Action_State] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Previous_Action] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Employee_ID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Start_No_Earlier_Than] DATETIME NULL;
ALTER TABLE [dbo].[tblDts] ADD [Ticket_ID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Ticket_State] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Ticket_Owner] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Ticket_Status] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Ticket_Default_Values] NVARCHAR(MAX) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Command] NVARCHAR(MAX) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Email_To] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Email_Cc] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Email_From] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Email_Subject] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Email_Body] NVARCHAR(MAX) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Email_Body_Is_HTML] BIT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Action_Task] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Group_Name] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [AD_User_Name] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [AD_Password] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [AD_OU] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [AD_Domain] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [AD_First_Name] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [AD_Last_Name] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [AD_Home_Directory] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Summary] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Comments] NVARCHAR(MAX) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Action_Started] BIT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Voters_ID1] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Voters_ID2] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Voters_ID3] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Approval_Question] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Minimum_Voters] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nUsageType] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nUserID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nSubmitterID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nPriorityID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Requested_Asset_Owner] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Requested_Asset_Type] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Asset_Request_ID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Number_Fulfilled] INT NULL;
CREATE TABLE [dbo].[tblActionExec] (
    [nID] INT NOT NULL,
    [nCompositeID] INT NOT NULL,
    [nActionID] INT NOT NULL,
    [nOrder] INT NULL,
    [nExecStatus] INT NULL,
    [dExecStart] DATETIME NULL,
    [dExecEnd] DATETIME NULL
);
CREATE TABLE [dbo].[tblMailQueue] (
    [nID] INT NOT NULL PRIMARY KEY,
    [tFrom] NVARCHAR(255) NULL,
    [tRecipients] NVARCHAR(MAX) NULL,
    [mCC] NVARCHAR(MAX) NULL,
    [tSubject] NVARCHAR(255) NULL,
    [mBodyText] NVARCHAR(MAX) NULL,
    [mAttachments] NVARCHAR(MAX) NULL,
    [bHTMLBody] BIT NULL,
    [tReplyTo] NVARCHAR(255) NULL,
    [nMessageID] INT NULL,
    [bRequireReceipt] BIT NULL
);
CREATE TABLE [dbo].[tblFulfillment] (
    [nID] INT NOT NULL,
    [nRelID] INT NOT NULL
);
