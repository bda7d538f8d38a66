/*
 * Describes how one external source field maps to an internal field, table and data set, with its
 * format, foreign-key, sync and lookup settings kept as strings. The FLD_ constants hold the
 * column names for these settings.
 */
namespace RecordImporter
{
	public class MappedField
	{
        public const string FLD_EXTERNAL_FIELD_NAME = "tExternalFieldName";
        public const string FLD_VALUE_TABLE_ID = "nValueTableID";
        public const string FLD_EXTERNAL_FIELD_FORMAT = "tExternalFieldFormat";
        public const string FLD_FOREIGN_KEY = "bForeignKey";
        public const string FLD_SYNC_ONLY_NEW_RECORD = "bSyncOnlyNewRecord";
        public const string FLD_CV_LOOKUP_MODE = "nCVLookupMode";
        public const string FLD_INTERNAL_DSID = "nInternalDSID";
        public const string FLD_INTERNAL_FIELD_NAME = "tInternalFieldName";
        public const string FLD_INTERNAL_TABLE_NAME = "tInternalTableName";
        public const string FLD_FIELD_ID = "nFieldID";

        /// <summary>
        /// MSGraphImporter matches this against Location, tEmailName, tUserName, Supervisor and
        /// tUID to decide which columns it rewrites before import.
        /// </summary>
        public string InternalFieldName { get; set; }
        public string InternalTableName { get; set; }
        public string InternalDSID { get; set; }
        /// <summary>
        /// MSGraphImporter joins these names into the Graph select list and uses each one as the
        /// column name when it reads DataTable rows.
        /// </summary>
        public string ExternalFieldName { get; set; }
        public string ValueTableID { get; set; }
        public string ExternalFieldFormat { get; set; }
        public string ForeignKey { get; set; }
        public string SyncOnlyNewRecord { get; set; }
        public string CVLookupMode { get; set; }
        public int FieldID { get; set; }
    }
}
