ALTER TABLE [dbo].[tblDts] ADD [Status] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nUsageType] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [tShowInSummary] NVARCHAR(8) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Asset_Type] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Asset_Sub_Status] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Expiry_Date] DATETIME NULL;
ALTER TABLE [dbo].[tblDts] ADD [nUserID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [nSubmitterID] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Number_Requested] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Request_Required_By_Date] DATETIME NULL;
ALTER TABLE [dbo].[tblDts] ADD [Request_Required_By_Time] DATETIME NULL;
ALTER TABLE [dbo].[tblDts] ADD [Quantity] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Line_Item_Total] FLOAT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Related_Bulk_Asset] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Maximum_Quantity] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Current_Quantity] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Total_Allocated] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Total_Purchased] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Total_Costs_Over_Time] FLOAT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Average_Total_Cost_Per_Unit] FLOAT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Amount_to_Order] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [tBriefDescription] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Abbreviation] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Allocation_Rule] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Approval_Needed_For] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Minimum_Approvers_Required] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Request_Priority] INT NULL;
ALTER TABLE [dbo].[tblDts] ADD [Asset_Request_Owner] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Asset_Request_Level_1_Approvers] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Asset_Request_Level_2_Approvers] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [Asset_Request_Level_3_Approvers] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [No_Approval_Needed_Level_1] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [No_Approval_Needed_Level_2] NVARCHAR(255) NULL;
ALTER TABLE [dbo].[tblDts] ADD [No_Approval_Needed_Level_3] NVARCHAR(255) NULL;
CREATE TABLE [dbo].[tblActRes] (
    [nActID] INT NOT NULL,
    [nResID] INT NOT NULL
);
CREATE TABLE [dbo].[tblEmpRes] (
    [nEmpID] INT NOT NULL,
    [nResID] INT NOT NULL,
    [nRoleID] INT NULL
);
CREATE TABLE [dbo].[tblAssetPurch] (
    [nID] INT NOT NULL,
    [nRelID] INT NOT NULL
);
