namespace MqCenCore
{
    /// <summary>
    /// Import rules: records of the Records Configuration project, each naming what it imports (nImportType) and from
    /// which source system (nImportSrc).
    /// </summary>
    public class ImportRuleDefinition
    {
        public enum ImportEntityType
        {
            eUser = 1,
            Users = eUser,
            UserImport = eUser,
            eAsset = 2
        }

        public enum SourceSystemType
        {
            ADInstance = 1,
            GoogleWorkspace = 2
        }
    }
}
