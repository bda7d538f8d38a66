CREATE TABLE [dbo].[tblFieldMacroTransf] (
    [tFieldType] NVARCHAR(128) NOT NULL,
    [mTextToReplace] NVARCHAR(MAX) NULL,
    [mTransformation] NVARCHAR(MAX) NULL,
    [nTranfType] INT NULL
);
