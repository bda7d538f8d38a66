CREATE TABLE [dbo].[tblUser_Employment] (
    [nID] INT NOT NULL,
    [Job_Position] INT NULL,
    [Job_Title] INT NULL,
    [Department] INT NULL,
    [Unit] INT NULL,
    [End_Date] DATETIME NULL,
    [End_Time] DATETIME NULL,
    [Employment_Status] INT NULL
);
