/*
 * Describes one choice table in two parts: its definition row in tblDtsFieldValueTables and the
 * values table that row names. The Field constructor finds the definition first in the field's own
 * data store and then in the shared core store. It loads the row through LoadFromDataRow, which
 * also loads a CMqLookupValCol over the source table for GetID to search. AddChoicesToDB,
 * AddChoiceToDB and UpdateChoice write to the source table through _ds, which only the Field
 * constructor sets. AddToDB writes the definition row itself into a given store. ChoiceValue
 * carries one value row and the column names shared with DBTable and DataAccessChoiceTable.
 */
using MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    public class ChoiceTable
    {
        /// <summary>
        /// GetID returns this sentinel when no lookup collection is loaded; DBTable.RecordExists
        /// also uses it as its "no record" id.
        /// </summary>
        public static readonly int ID_NotFound = -5555;

        /// <summary>
        /// Comes either from the object constructor or from LoadFromDataRow, which builds it
        /// lazily; GetID searches it.
        /// </summary>
        private CMqLookupValCol m_oMqLookupValueCol;

        /// <summary>
        /// Passing this as a choice ID asks AddChoiceToDB to assign the current maximum nID plus
        /// one, so with a maximum of 12 the new choice gets 13.
        /// </summary>
        public const int Take_Next_ID = -5554;

        const string TBL_DTS_FIELD_VALUE_TABLES = "tblDtsFieldValueTables";

        const string FLD_SRC_TBL_NAME = "tSourceTableName";
        const string FLD_DS_TYPE = "nDSType";
        const string FLD_ID = "nID";
        const string FLD_NAME = "tName";
        const string FLD_CAPTION = "tCaption";
        const string FLD_CUSTOM_ORDER = "fChoiceOrder";
        const string FLD_EDITABLE = "fEditable";
        const string FLD_FILTER_CONTEXT = "fFilterContext";
        const string FLD_FILTER_PROJECT = "nFilterProject";

        /// <summary>
        /// Store picked by the field's choice-table type; only the Field constructor sets it, and
        /// every value-table write and log line goes through it.
        /// </summary>
        VNDataStore _ds;

        public ChoiceTable()
        {

        }

        /// <summary>
        /// The argument must be a CMqLookupValCol or the cast throws; once it is set,
        /// LoadFromDataRow keeps it and does not build its own.
        /// </summary>
        public ChoiceTable(object oMqLookupValueCol)
        {
            m_oMqLookupValueCol = (CMqLookupValCol)oMqLookupValueCol;
        }



        public ChoiceTable(Field fld, VNDataStoreCollection dsColl)
        {
            try
            {
                // Selects the data store whose type number matches the field's ChoiceTable_DSType.
                this._ds = dsColl.Get((int)fld.ChoiceTable_DSType);

                //check in the DS of the field if not then shared.
                var ds = this._ds.ExecuteQuery("SELECT * FROM [tblDtsFieldValueTables] WHERE [tSourceTableName]=" + fld.ChoiceTable.SurroundSingleQuote() + " AND [nDSType]=" + (int)fld.ChoiceTable_DSType);
                // A definition row in the field's own store wins; only the first matching row is
                // used.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    LoadFromDataRow(ds.Tables[0].Rows[0], dsColl);
                }
                else
                {
                    // The fallback searches the shared core store but still filters on the field's
                    // DSType, so a definition stored there under another type is not found.
                    ds = dsColl.Get((int)VNDataStore.DataStoreType.Shared_CoreTables).ExecuteQuery("SELECT * FROM [tblDtsFieldValueTables] WHERE [tSourceTableName]=" + fld.ChoiceTable.SurroundSingleQuote() + " AND [nDSType]=" + (int)fld.ChoiceTable_DSType);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        LoadFromDataRow(ds.Tables[0].Rows[0], dsColl);
                    }
                    else
                    {
                        // When neither store has a definition, this only logs a warning, so the
                        // properties keep their defaults and GetID returns ID_NotFound.
                        MqEventLog.LogWarning("ChoiceTable not loaded with SQL " + "SELECT * FROM [tblDtsFieldValueTables] WHERE [tSourceTableName]=" + fld.ChoiceTable.SurroundSingleQuote() + " AND [nDSType]=" + (int)fld.ChoiceTable_DSType + " in " + this._ds.DatabaseName + " or " + dsColl.Get((int)VNDataStore.DataStoreType.Shared_CoreTables).DatabaseName);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure during lookup is wrapped, logged and rethrown, so construction does
                // not complete.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
        public string Name { get; set; }

        public string Caption { get; set; }


        public int ID { get; set; }
        
        public bool CustomOrder { get; set; }
        
        public bool Editable { get; set; }
        
        public string SourceTableName { get; set; }
        
        public VNDataStore.DataStoreType DSType { get; set; }

        bool _filterContext;
        public bool FilterContext { 
            get
            {
                return this._filterContext;
            }
            set
            {
                this._filterContext = value;
            }
        }

        int _filterProject;
        public int FilterProject {
            get
            {
                return this._filterProject;
            }
            set
            {
                this._filterProject = value;
            }
        }




        /// <summary>
        /// Reads only the source table name, the DS type and the two filter values from the
        /// definition row; Name, Caption, ID, CustomOrder and Editable are left as they were.
        /// </summary>
        internal void LoadFromDataRow(System.Data.DataRow row, VNDataStoreCollection dsColl)
        {
            try
            {
                this.SourceTableName = MqCenUtils.IfNull(row[FLD_SRC_TBL_NAME]);
                this.DSType = (VNDataStore.DataStoreType)MqCenUtils.IfNullL(row[FLD_DS_TYPE]);
                this.FilterContext = VNDataRow.GetB(row, FLD_FILTER_CONTEXT);
                this.FilterProject = VNDataRow.GetL(row, FLD_FILTER_PROJECT);

                // Builds the lookup only when none exists yet, so a collection given to the object
                // constructor is kept.
                if (m_oMqLookupValueCol == null)
                {
                    m_oMqLookupValueCol = new CMqLookupValCol();
                    // The lookup uses the store named by the row's DSType, not necessarily _ds,
                    // over the whole source table with an empty filter.
                    var mqDataStore = dsColl.Get((int)this.DSType).MQDataStore;
                    var sourceTableName = this.SourceTableName;
                    var filter = "";
                    m_oMqLookupValueCol.Initialize(ref mqDataStore, ref sourceTableName, ref filter);
                    m_oMqLookupValueCol.Load();
                }
            }
            catch (System.Exception ex)
            {
                throw MqUtilsNET.MqEventLog.LogError(MqUtilsNET.MqException.Wrap(ex));
            }
        }

        public int GetID(string sChoiceName)
        {
            // Writes this warning on every call, whether or not the collection is loaded.
            MqEventLog.LogWarning("Is null m_oMqLookupValueCol:" + (m_oMqLookupValueCol == null));
            if (m_oMqLookupValueCol == null)
            {
                return ID_NotFound;
            }
            int startIndex = 0;
            // Searches the loaded names from index 0 and returns the first matching ID.
            return m_oMqLookupValueCol.GetFirstIDFromName(ref sChoiceName, ref startIndex);
        }




        /// <summary>
        /// Adds new choices to the DB.
        /// The new choices have an ID = Take_Next_ID = -5554
        /// </summary>
        /// <param name="newChoiceNames"></param>
        public void AddChoicesToDB(string[] newChoiceNames)
        {
            // Each name is sent with Take_Next_ID, so it gets max plus one unless the name already
            // exists; the boolean results are not checked.
            foreach (var newChoice in newChoiceNames)
            {
                var nc = new ChoiceValue();
                nc.ID = Take_Next_ID;
                nc.Name = newChoice;
                //this method will create a new ID based on existing.
                this.AddChoiceToDB(nc);
            }
        }

        /// <summary>
        /// If the choice does not exist with ID, creates a new at the end of table with the given ID.
        /// </summary>
        /// <param name="newChoice">Choice with ID</param>
        /// <returns>Success</returns>
        public bool AddChoiceToDB(ChoiceValue newChoice)
        {
            // Stays false only when an exception is caught, so "already exists, nothing inserted"
            // also returns true.
            bool result = false;
            try
            {
                MqEventLog.LogInformation("ChoiceTable.AddToDB, Adding a new choice record ID:" + newChoice.ID + ", Name:" + newChoice.Name + ", to table: " + this.SourceTableName + " in db:" + _ds.DatabaseName, MqUtilsNET.MqEventLog.EventLogLevel.Informational_Level5);
                var dbt = new DBTable(this._ds, this.SourceTableName);

                bool recordExists = false;
                // Only auto-numbered choices are checked by name: an existing tName skips the
                // insert, otherwise the ID is set to max(nID)+1 on the caller's object, so the
                // caller can read the assigned ID.
                if (newChoice.ID == ChoiceTable.Take_Next_ID)
                {
                    if (dbt.RecordExists(FLD_NAME, newChoice.Name))
                    {
                        recordExists = true;
                    }
                    else
                    {
                        recordExists = false;
                        // On an empty table GetMax yields 0 here, so the first choice gets ID 1.
                        newChoice.ID = dbt.GetMax(FLD_ID, "") + 1;
                    }
                }

                // The insert runs only when the ID is free and, for auto-numbered choices, the
                // name was not found.
                if (!dbt.RecordExists(newChoice.ID, FLD_ID) && !recordExists)
                {
                    var ins = new SQLStatementBuilder();
                    ins.Start_Insert(this.SourceTableName);
                    ins.AddInsertField(FLD_ID, newChoice.ID);
                    ins.AddInsertField(FLD_NAME, newChoice.Name);
                    // The order column is written only if the table has one; a SortID of 0 means
                    // "unset" and takes the current maximum plus one, for example 4 becomes 5.
                    if (dbt.FieldExists(ChoiceValue.FLD_CHOICE_ORDER))
                    {
                        if (newChoice.SortID == 0)
                        {
                            newChoice.SortID = dbt.GetMax(ChoiceValue.FLD_CHOICE_ORDER, "") + 1;
                        }
                        ins.AddInsertField(ChoiceValue.FLD_CHOICE_ORDER, newChoice.SortID);
                    }
                    ins.FinishInsert();

                    // The INSERT is run through ExecuteScalar and its return value is ignored.
                    this._ds.ExecuteScalar(ins);
                }
                else
                {
                    MqEventLog.LogInformation("ChoiceTable.AddToDB, The choice record ID:" + newChoice.ID + " already exists in table: " + this.SourceTableName + ", db:" + this._ds.DatabaseName, MqUtilsNET.MqEventLog.EventLogLevel.Informational_Level5);
                }
                result = true;
            }
            catch (System.Exception ex)
            {
                // Errors are logged and swallowed; the caller sees false.
                MqUtilsNET.MqEventLog.LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Rewrites both nID and tName of the row whose nID equals choiceIDToUpdate, so the ID
        /// itself can change; SortID is not written. It returns true whenever no exception escapes,
        /// and since there is no catch, exceptions reach the caller.
        /// </summary>
        public bool UpdateChoice(int choiceIDToUpdate, ChoiceValue newChoice)
        {
            var upd = new SQLStatementBuilder();
            upd.Start_Update(this.SourceTableName);
            upd.AddUpdateSet(FLD_ID, newChoice.ID);
            upd.AddUpdateSet(FLD_NAME, newChoice.Name);
            upd.AddEqualCondition(FLD_ID, choiceIDToUpdate);
            this._ds.ExecuteScalar(upd);
            return true;
        }

        /// <summary>
        /// Inserts this definition into tblDtsFieldValueTables of defDatastore unless a row with
        /// the same DS type and source table name already exists there; errors are logged, not
        /// thrown.
        /// </summary>
        public void AddToDB(VNDataStore defDatastore)
        {
            try
            {
                // Duplicates are judged only by the DS type plus source-table pair, so a second
                // call with the same pair writes nothing.
                if (!VNSystemRelationshipObject.ExistsInDB(TBL_DTS_FIELD_VALUE_TABLES, FLD_DS_TYPE, (int)this.DSType, FLD_SRC_TBL_NAME, this.SourceTableName, defDatastore))
                {
                    var sb = new SQLStatementBuilder();
                    //New field values table.
                    sb.Start_Insert(TBL_DTS_FIELD_VALUE_TABLES);
                    sb.AddInsertField(FLD_SRC_TBL_NAME, this.SourceTableName);
                    sb.AddInsertField(FLD_DS_TYPE, (int)this.DSType);
                    sb.AddInsertField(FLD_ID, this.ID);
                    sb.AddInsertField(FLD_NAME, this.Name);
                    sb.AddInsertField(FLD_CAPTION, this.Caption);
                    sb.AddInsertField(FLD_CUSTOM_ORDER, this.CustomOrder);
                    sb.AddInsertField(FLD_EDITABLE, this.Editable);
                    sb.AddInsertField(FLD_FILTER_CONTEXT, this.FilterContext);
                    sb.AddInsertField(FLD_FILTER_PROJECT, this.FilterProject);
                    sb.FinishInsert();

                    MqEventLog.LogInformation("ChoiceTable.AddToDB, Adding definition of choice table. SQL:" + sb + " in " + defDatastore.DatabaseName, MqEventLog.EventLogLevel.Informational_Level4);
                    defDatastore.ExecuteNonQuery(sb);
                }
            }
            catch (System.Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
            }
        }
    }





    /// <summary>
    /// One row of a choice values table; its constants are the column names the other classes read
    /// and write.
    /// </summary>
    public class ChoiceValue : IChoiceValue
    {
        public const string FLD_NAME = "tName";
        public const string FLD_ID = "nID";
        /// <summary>
        /// Column for the display order, filled by AddChoiceToDB from SortID when the table has it.
        /// </summary>
        public const string FLD_CHOICE_ORDER = "nChoiceID";
        /// <summary>
        /// Name column read by DataAccessChoiceTable.AddChoice, while GetAll reads tName instead.
        /// </summary>
        public const string FLD_SHORT_NAME = "Short_Name";

        public int ID { get; set; }
        
        /// <summary>
        /// Zero means "not set", which makes AddChoiceToDB assign the next order value.
        /// </summary>
        public int SortID { get; set; }
        
        public string Name { get; set; }
    }
}
