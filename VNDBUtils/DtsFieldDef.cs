/*
 * Holds a field definition that can be filled from a database row or copied from a Field, and
 * turned into a URL-style query string keyed by numeric field IDs; next to it sit two SQL text
 * builders. DtsFieldDef's setters are linked: setting ID fills an empty bound control name,
 * setting Caption fills an empty label caption, and setting DataType to SingleChoice overwrites
 * the data size. Because of these links, the order of assignments decides which values survive.
 * SQLStatement keeps one string per clause, each prefixed with its keyword, and joins them in
 * GetSQL. SQLStatementBuilder collects WHERE, SET, INSERT and ORDER BY fragments over several
 * calls after a head-setting call, and ToString joins them; inserts also need FinishInsert before
 * ToString.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using MqUtilsNET;
using System.Web;

namespace VNDBUtils
{
    public class DtsFieldDef
    {
        /// <summary>
        /// Numeric keys that ToString writes for each property, and that callers pass to pick which
        /// properties to include; the number appears in the output, so ID 7 is written as 1=7.
        /// </summary>
        public const int FLD_ID_ID = 1;
        public const int FLD_ID_TABLE_NAME = 2;
        public const int FLD_ID_TABLE_DS_TYPE = 3;
        public const int FLD_ID_NAME = 4;
        public const int FLD_ID_DATA_VIEW_ID = 5;
        public const int FLD_ID_DATA_TYPE = 6;
        public const int FLD_ID_DATA_SIZE = 7;
        public const int FLD_ID_CAPTION = 8;
        public const int FLD_ID_CHOICE_ORDER = 9;
        public const int FLD_ID_REQUIRED = 10;
        public const int FLD_ID_VALUE_TABLE = 11;
        public const int FLD_ID_VALUE_TABLE_DS_TYPE = 12;
        public const int FLD_ID_ENABLED = 13;
        public const int FLD_ID_KEEP_HISTORY = 14;
        public const int FLD_ID_CAN_QUERY_BY = 15;
        public const int FLD_ID_EDITABLE = 17;
        public const int FLD_ID_VISIBLE = 18;
        public const int FLD_ID_RELATED_FIELD = 19;
        public const int FLD_ID_LABEL_CAPTION = 20;
        public const int FLD_ID_ALIAS_SOURCE_TABLE = 21;
        public const int FLD_ID_BOUND_CTRL = 22;
        public const int FLD_ID_TAB_ID = 23;
        public const int FLD_ID_WHERE = 24;
        public const int FLD_ID_INC_IN_DEF_RPTS = 25;
        public const int FLD_ID_REL_TYPE = 26;
        public const int FLD_ID_CONTAINER_TYPE = 27;
        public const int FLD_ID_CONTROL_TYPE = 28;
        public const int FLD_ID_VALUE_TABLE_ID_FIELD = 29;
        public const int FLD_ID_VALUE_TABLE_NAME_FIELD = 30;
        public const int FLD_ID_ORIG_CAPTION = 31;

        /// <summary>
        /// Column names LoadFromDatarow reads for the same properties; FLD_GID is the column behind
        /// GID, which ToString writes under FLD_ID_ORIG_CAPTION.
        /// </summary>
        public const string FLD_NAME_ID = "nID";
        public const string FLD_NAME_TABLE_NAME = "tTableName";
        public const string FLD_NAME_TABLE_DS_TYPE = "nTableDSType";
        public const string FLD_NAME_NAME = "tName";
        public const string FLD_NAME_DATA_VIEW_ID = "nDataViewID";
        public const string FLD_NAME_DATA_TYPE = "nDataType";
        public const string FLD_NAME_DATA_SIZE = "nDataSize";
        public const string FLD_NAME_CAPTION = "tCaption";
        public const string FLD_NAME_CHOICE_ORDER = "fChoiceOrder";
        public const string FLD_NAME_REQUIRED = "fRequired";
        public const string FLD_NAME_VALUE_TABLE = "tFieldValuesTable";
        public const string FLD_NAME_VALUE_TABLE_DS_TYPE = "nValueTableDSType";
        public const string FLD_NAME_ENABLED = "fEnabled";
        public const string FLD_NAME_KEEP_HISTORY = "fKeepHistory";
        public const string FLD_NAME_CAN_QUERY_BY = "fCanQueryBy";
        public const string FLD_NAME_EDITABLE = "fEditable";
        public const string FLD_NAME_VISIBLE = "fVisible";
        public const string FLD_NAME_RELATED_FIELD = "nRelatedField";
        public const string FLD_NAME_LABEL_CAPTION = "tLabelCaption";
        public const string FLD_NAME_ALIAS_SOURCE_TABLE = "tAliasSourceTable";
        public const string FLD_NAME_BOUND_CTRL = "tBoundControlName";
        public const string FLD_NAME_TAB_ID = "nDestinationTabID";
        public const string FLD_NAME_WHERE = "tWhere";
        public const string FLD_NAME_INC_IN_DEF_RPTS = "fIncludeInDefaultReports";
        public const string FLD_NAME_REL_TYPE = "nRelationshipType";
        public const string FLD_NAME_CONTAINER_TYPE = "nContainerType";
        public const string FLD_NAME_CONTROL_TYPE = "nControlType";
        public const string FLD_NAME_VALUE_TABLE_ID_FIELD = "tValueTableIDFld";
        public const string FLD_NAME_VALUE_TABLE_NAME_FIELD = "tValueTableNameFld";
        public const string FLD_GID = "tOrigCaption";

        public const string FIELD_DELIMITER = "&";
        public const string VALUE_DELIMITER = "=";
        public const int DEFAULT_CONTAINERTYPE_MULTI_CHOICE = 1;

        public string AliasSourceTable;
        private string _boundControlName;
        public bool CanQueryBy;
        public int ContainerType;
        public int ControlType;
        /// <summary>
        /// Starts at 1 for objects built with the parameterless constructor; LoadFromDatarow and
        /// CopyFrom overwrite it.
        /// </summary>
        public int DataViewID = 1;
        public bool EditableInFieldEditor;
        public bool Enabled;
        private string _caption;
        private int _dataSize;
        private DataType _dataType;
        private int _ID;
        public string Name;
        public string ChoiceTable;
        public VNDataStore.DataStoreType ChoiceTable_DSType;
        public string ChoiceTable_IDField;
        public string ChoiceTable_NameField;
        public string ChoiceTable_Where;
        public bool ChoiceTable_ChoiceOrder;
        public bool KeepHistory;
        private string _labelCaption;
        /// <summary>
        /// GID is the value in use: GID_DB when the stored column is not empty, otherwise Caption.
        /// GID_DB keeps the raw column value, so callers can tell a stored GID from a derived one.
        /// </summary>
        public string GID;
        public string GID_DB;
        public int RelatedField;
        public TableRelationshipType RelationshipType;
        public bool Required;
        public VNDataStore.DataStoreType TableDSType;
        public string Table;
        public int TabID;
        public bool Visible;
        /// <summary>
        /// Leaves every field at its default except DataViewID. The ID and Caption setters do not
        /// run, so BoundControlName and LabelCaption stay null until something assigns them.
        /// </summary>
        public DtsFieldDef()
        {
        }

        /// <summary>
        /// Same result as calling CopyFrom on a new object, so the same assignment-order rules
        /// apply.
        /// </summary>
        public DtsFieldDef(Field copyFromField)
        {
            CopyFrom(copyFromField);
        }

        /// <summary>
        /// Copies every property from a Field, and the order matters because of the linked setters.
        /// BoundControlName is set before ID, so the ID setter only supplies a default when the
        /// copied name is empty. DataSize is set before DataType, so a SingleChoice type replaces
        /// the copied size. LabelCaption comes after Caption, so the copied label, even an empty
        /// one, replaces what the Caption setter may have filled in.
        /// </summary>
        public void CopyFrom(Field copyFromField)
        {
            AliasSourceTable = copyFromField.AliasSourceTable;
            BoundControlName = copyFromField.BoundControlName;
            CanQueryBy = copyFromField.CanQueryBy;
            Caption = copyFromField.Caption;
            ChoiceTable = copyFromField.ChoiceTable;
            ChoiceTable_Where = copyFromField.ChoiceTable_Where;
            ChoiceTable_ChoiceOrder = copyFromField.ChoiceTable_ChoiceOrder;
            ChoiceTable_DSType = copyFromField.ChoiceTable_DSType;
            ChoiceTable_IDField = copyFromField.ChoiceTable_IDField;
            ChoiceTable_NameField = copyFromField.ChoiceTable_NameField;
            ControlType = copyFromField.ControlType;
            ContainerType = copyFromField.ContainerType;
            DataViewID = copyFromField.DataViewID;
            DataSize = copyFromField.DataSize;
            DataType = copyFromField.DataType;
            EditableInFieldEditor = copyFromField.EditableInFieldEditor;
            Enabled = copyFromField.Enabled;
            GID = copyFromField.GID;
            GID_DB = copyFromField.GID_DB;
            ID = copyFromField.ID;
            LabelCaption = copyFromField.LabelCaption;
            KeepHistory = copyFromField.KeepHistory;
            Name = copyFromField.Name;
            RelatedField = copyFromField.RelatedField;
            RelationshipType = copyFromField.RelationshipType;
            Required = copyFromField.Required;
            TabID = copyFromField.TabID;
            Table = copyFromField.Table;
            TableDSType = copyFromField.TableDSType;
            Visible = copyFromField.Visible;
        }

        /// <summary>
        /// Fills the properties from a row whose columns are named by the FLD_NAME_ constants, then
        /// applies fallbacks for empty text values. A null row leaves the object untouched. An
        /// exception, such as the one the DataRow indexer throws for a missing column, is logged
        /// and swallowed. In that case the properties assigned before the failure keep their new
        /// values and the rest keep their old ones.
        /// </summary>
        internal void LoadFromDatarow(DataRow row)
        {
            try
            {
                if (row != null)
                {
                    Name = MqCenUtils.IfNull(row[FLD_NAME_NAME]);
                    // The ID setter runs here; on a fresh object BoundControlName is still empty,
                    // so it becomes the ID's text until the bound control column is read below.
                    ID = MqCenUtils.IfNullL(row[FLD_NAME_ID]);
                    // The Caption setter also copies the caption into LabelCaption while the label
                    // is empty.
                    Caption = MqCenUtils.IfNull(row[FLD_NAME_CAPTION]);
                    Table = MqCenUtils.IfNull(row[FLD_NAME_TABLE_NAME]);
                    RelationshipType =
                        (TableRelationshipType) MqCenUtils.IfNullL(row[FLD_NAME_REL_TYPE]);
                    TableDSType = (VNDataStore.DataStoreType) MqCenUtils.IfNullL(row[FLD_NAME_TABLE_DS_TYPE]);
                    // DataType is assigned before DataSize here, so the size from the row replaces
                    // the size the DataType setter forces for SingleChoice; CopyFrom uses the
                    // opposite order.
                    DataType = (DataType) MqCenUtils.IfNullL(row[FLD_NAME_DATA_TYPE]);
                    ChoiceTable_Where = MqCenUtils.IfNull(row[FLD_NAME_WHERE]);
                    ChoiceTable = MqCenUtils.IfNull(row[FLD_NAME_VALUE_TABLE]);
                    ChoiceTable_DSType = (VNDataStore.DataStoreType) MqCenUtils.IfNullL(row[FLD_NAME_VALUE_TABLE_DS_TYPE]);
                    TabID = MqCenUtils.IfNullL(row[FLD_NAME_TAB_ID]);
                    ControlType = MqCenUtils.IfNullL(row[FLD_NAME_CONTROL_TYPE]);
                    ContainerType = MqCenUtils.IfNullL(row[FLD_NAME_CONTAINER_TYPE]);
                    DataViewID = MqCenUtils.IfNullL(row[FLD_NAME_DATA_VIEW_ID]);
                    DataSize = MqCenUtils.IfNullL(row[FLD_NAME_DATA_SIZE]);
                    ChoiceTable_ChoiceOrder = MqCenUtils.IfNullBoolean(row[FLD_NAME_CHOICE_ORDER]);
                    Required = MqCenUtils.IfNullBoolean(row[FLD_NAME_REQUIRED]);
                    Enabled = MqCenUtils.IfNullBoolean(row[FLD_NAME_ENABLED]);
                    KeepHistory = MqCenUtils.IfNullBoolean(row[FLD_NAME_KEEP_HISTORY]);
                    CanQueryBy = MqCenUtils.IfNullBoolean(row[FLD_NAME_CAN_QUERY_BY]);
                    EditableInFieldEditor = MqCenUtils.IfNullBoolean(row[FLD_NAME_EDITABLE]);
                    Visible = MqCenUtils.IfNullBoolean(row[FLD_NAME_VISIBLE]);
                    RelatedField = MqCenUtils.IfNullL(row[FLD_NAME_RELATED_FIELD]);
                    LabelCaption = MqCenUtils.IfNull(row[FLD_NAME_LABEL_CAPTION]);
                    // An empty label falls back to Caption, e.g. an empty label with caption 'Due
                    // Date' gives 'Due Date'.
                    if (string.IsNullOrEmpty(LabelCaption))
                    {
                        LabelCaption = Caption;
                    }
                    AliasSourceTable = MqCenUtils.IfNull(row[FLD_NAME_ALIAS_SOURCE_TABLE]);
                    BoundControlName = MqCenUtils.IfNull(row[FLD_NAME_BOUND_CTRL]);
                    // An empty bound control name falls back to the ID's text, e.g. ID 42 gives
                    // '42'.
                    if (string.IsNullOrEmpty(BoundControlName))
                    {
                        BoundControlName = GetDefaultBoundControlName(ID);
                    }
                    ChoiceTable_IDField = MqCenUtils.IfNull(row[FLD_NAME_VALUE_TABLE_ID_FIELD]);
                    // When the row leaves the choice table's key and display columns empty, they
                    // default to nID and tName, the same names this class uses for its own key and
                    // name.
                    if (string.IsNullOrEmpty(ChoiceTable_IDField))
                    {
                        ChoiceTable_IDField = FLD_NAME_ID;
                    }
                    ChoiceTable_NameField = MqCenUtils.IfNull(row[FLD_NAME_VALUE_TABLE_NAME_FIELD]);
                    if (string.IsNullOrEmpty(ChoiceTable_NameField))
                    {
                        ChoiceTable_NameField = FLD_NAME_NAME;
                    }
                    GID_DB = MqCenUtils.IfNull(row[FLD_GID]);
                    // Only an exactly empty string triggers the Caption fallback; GID_DB keeps the
                    // stored value either way.
                    if (GID_DB == "")
                    {
                        GID = Caption;
                    }
                    else
                    {
                        GID = GID_DB;
                    }
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
        }

        /// <summary>
        /// The ID setter writes the backing field directly, so assigning ID can change this value
        /// without going through this setter.
        /// </summary>
        public string BoundControlName
        {
            get { return _boundControlName; }
            set { _boundControlName = value; }
        }

        public int DataSize
        {
            get { return _dataSize; }
            set { _dataSize = value; }
        }

        /// <summary>
        /// Setting SingleChoice overwrites the data size with Field.DataSizeEnum.Integer, and a
        /// later DataSize assignment replaces it again; other types leave the size alone.
        /// </summary>
        public DataType DataType
        {
            get { return _dataType; }
            set
            {
                _dataType = value;
                if (_dataType == DataType.SingleChoice)
                {
                    _dataSize = (int)Field.DataSizeEnum.Integer;
                }
            }
        }

        /// <summary>
        /// Assigning an ID fills the bound control name with the ID's text only while that name is
        /// null or empty. Once a name exists, a new ID does not update it: setting ID 5 and then 9
        /// leaves '5'.
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set
            {
                _ID = value;
                if (String.IsNullOrEmpty(_boundControlName))
                {
                    _boundControlName = GetDefaultBoundControlName(_ID);
                }
            }
        }

        /// <summary>
        /// This is a customized property, if for example the caption on a control=
        /// needs to be differrent from the Name of the Field
        /// </summary>
        public string LabelCaption
        {
            get { return _labelCaption; }
            // Setting this to null or empty lets the next Caption assignment fill the label again.
            set { _labelCaption = value; }
        }

        /// <summary>
        /// Caption only seeds LabelCaption while the label is null or empty; a label set earlier is
        /// kept when the caption changes.
        /// </summary>
        public string Caption
        {
            get { return _caption; }
            set
            {
                _caption = value;
                if (String.IsNullOrEmpty(_labelCaption))
                {
                    _labelCaption = _caption;
                }
            }
        }

        /// <summary>
        /// Replaces each character that VNString.IsAlphaNum reports with an underscore, going
        /// through a four-digit placeholder. The placeholder is chosen so it does not already occur
        /// in the name, so the final Replace turns only inserted placeholders into underscores. For
        /// example, 'Due Date' with placeholder 4821 becomes 'Due4821Date' and then 'Due_Date'. Any
        /// exception, including the one a null name causes at IndexOf, returns the input unchanged.
        /// </summary>
        public static string EscapeFieldName(string name)
        {
            try
            {
                Random rnd = new Random();
                // Random.Next excludes its upper bound, so the placeholder is between 1000 and
                // 9998.
                string tempStr = rnd.Next(1000, 9999).ToString();
                // Draws again until the placeholder does not occur anywhere in the original name.
                while (name.IndexOf(tempStr) >= 0) //Ensure that it is not already there
                {
                    tempStr = rnd.Next(1000, 9999).ToString();
                }

                string escaped = name;
                char charToReplace = ' ';
                // Keeps going while IsAlphaNum returns false and sets charToReplace to a character
                // still to be replaced; each pass replaces every occurrence of that character.
                while (!VNString.IsAlphaNum(escaped, ref charToReplace))
                {
                    escaped = escaped.Replace(charToReplace.ToString(), tempStr);
                }

                // replace the temp string with _
                escaped = escaped.Replace(tempStr, "_");

                return escaped;
            }
            catch (Exception)
            {
                return name;
            }
        }

        /// <summary>
        /// The default bound control name is the ID in decimal, e.g. 42 gives '42'. Both
        /// LoadFromDatarow and the ID setter use it.
        /// </summary>
        public static string GetDefaultBoundControlName(int fieldID)
        {
            return fieldID.ToString();
        }

        /// <summary>
        /// Writes the chosen properties as key=value pairs joined by '&amp;', keyed by FLD_ID_
        /// numbers in the fixed order of the calls below; a null or empty list includes them all.
        /// For example, ID 7 and Name 'Orders' with FLD_ID_ID and FLD_ID_NAME give
        /// '1=7&amp;4=Orders'. A no-argument call on a DtsFieldDef-typed expression binds here and
        /// includes everything. Calls through object, such as string concatenation, get the default
        /// object text instead.
        /// </summary>
        public string ToString(params int[] fieldIDsToInclude)
        {
            //Create QueryString
            NameValueCollection fieldInfo = HttpUtility.ParseQueryString(String.Empty);

            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_ID, ID);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_TABLE_NAME, Table);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_TABLE_DS_TYPE, (int)TableDSType);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_NAME, Name);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_DATA_VIEW_ID, DataViewID);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_DATA_TYPE, (int)DataType);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_DATA_SIZE, DataSize);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_CAN_QUERY_BY, CanQueryBy);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_CAPTION, Caption);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_CHOICE_ORDER, ChoiceTable_ChoiceOrder);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_REQUIRED, Required);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_VALUE_TABLE, ChoiceTable);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_VALUE_TABLE_DS_TYPE,
                                  (int)ChoiceTable_DSType);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_ENABLED, Enabled);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_KEEP_HISTORY, KeepHistory);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_EDITABLE, EditableInFieldEditor);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_VISIBLE, Visible);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_RELATED_FIELD, RelatedField);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_LABEL_CAPTION, LabelCaption);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_ALIAS_SOURCE_TABLE, AliasSourceTable);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_BOUND_CTRL, BoundControlName);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_TAB_ID, TabID);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_WHERE, ChoiceTable_Where);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_REL_TYPE, (int)RelationshipType);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_CONTAINER_TYPE, ContainerType);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_CONTROL_TYPE, ControlType);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_VALUE_TABLE_ID_FIELD, ChoiceTable_IDField);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_VALUE_TABLE_NAME_FIELD, ChoiceTable_NameField);
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, FLD_ID_ORIG_CAPTION, GID);

            return fieldInfo.ToString();
        }

        /// <summary>
        /// Writes one pair when the list is null or empty or contains fieldID. The indexer replaces
        /// any earlier value under the same key, so each key appears at most once.
        /// </summary>
        private void AddFieldToQueryString(NameValueCollection fieldInfo, int[] fieldIDsToInclude, int fieldID,
                                           string fieldValue)
        {
            bool addField = false;
            if (fieldIDsToInclude == null || fieldIDsToInclude.Length == 0)
            {
                addField = true;
            }
            else
            {
                if (fieldIDsToInclude.Contains(fieldID))
                {
                    addField = true;
                }
            }
            if (addField)
            {
                fieldInfo[fieldID.ToString()] = fieldValue;
            }
        }

        /// <summary>
        /// Integer values, including enum properties that ToString casts to int, are written as
        /// decimal text.
        /// </summary>
        private void AddFieldToQueryString(NameValueCollection fieldInfo, int[] fieldIDsToInclude, int fieldID,
                                           int fieldValue)
        {
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, fieldID, fieldValue.ToString());
        }

        /// <summary>
        /// Booleans are written as bool.ToString gives them, 'True' or 'False', not as 1 or 0.
        /// </summary>
        private void AddFieldToQueryString(NameValueCollection fieldInfo, int[] fieldIDsToInclude, int fieldID,
                                           bool fieldValue)
        {
            AddFieldToQueryString(fieldInfo, fieldIDsToInclude, fieldID, fieldValue.ToString());
        }
    }

    /// <summary>
    /// Integer codes AddInsertField writes for bool values: 1 for true and 0 for false.
    /// </summary>
    public class SQLBoolean
    {
        public enum BooleanInt
        {
            False = 0,
            True = 1
        }
    }
    /// <summary>
    /// Keeps one string per clause, each carrying its own keyword. GetSQL joins them with newlines
    /// after a head that depends on the statement type passed to the constructor.
    /// </summary>
    public class SQLStatement
    {
        private string _from;
        private string _groupBy;
        private string _orderBy;
        private string _select;
        private string _where;

        public SQLStatement(StatementType statementType)
        {
            SQLStatementType = statementType;
        }

        /// <summary>
        /// Fixed at construction; in GetSQL only Select yields a statement head.
        /// </summary>
        private StatementType SQLStatementType { get; }

        /// <summary>
        /// Prefixes 'SELECT ' unless the trimmed value already starts with SELECT, e.g. 'a, b'
        /// becomes 'SELECT a, b' while 'SELECT a' is kept. A null value throws at Trim.
        /// </summary>
        public string Select
        {
            get { return _select; }
            set
            {
                _select = value;
                if (!_select.Trim().StartsWith("SELECT ".Trim()))
                {
                    _select = "SELECT " + _select;
                }
            }
        }

        public string Update { get; }

        public string Insert { get; }

        /// <summary>
        /// Same prefixing with ' FROM ', e.g. 'Orders' becomes ' FROM Orders', keeping the leading
        /// space. A null value throws at Trim.
        /// </summary>
        public string From
        {
            get { return _from; }
            set
            {
                _from = value;
                if (!_from.Trim().StartsWith(" FROM ".Trim()))
                {
                    _from = " FROM " + _from;
                }
            }
        }

        /// <summary>
        /// Null or whitespace values are ignored and leave the previous clause in place, so this
        /// setter cannot clear a WHERE. Any other value gets ' WHERE ' in front unless it already
        /// starts with WHERE.
        /// </summary>
        public string Where
        {
            get { return _where; }
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    _where = value;
                    if (!_where.Trim().StartsWith(" WHERE ".Trim()))
                    {
                        _where = " WHERE " + _where;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as Where: blank values are ignored, and others get ' ORDER BY ' unless already
        /// present.
        /// </summary>
        public string OrderBy
        {
            get { return _orderBy; }
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    _orderBy = value;
                    if (!_orderBy.Trim().StartsWith(" ORDER BY ".Trim()))
                    {
                        _orderBy = " ORDER BY " + _orderBy;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as Where: blank values are ignored, and others get ' GROUP BY ' unless already
        /// present.
        /// </summary>
        public string GroupBy
        {
            get { return _groupBy; }
            set
            {
                if (!String.IsNullOrWhiteSpace(value))
                {
                    _groupBy = value;
                    if (!_groupBy.Trim().StartsWith(" GROUP BY ".Trim()))
                    {
                        _groupBy = " GROUP BY " + _groupBy;
                    }
                }
            }
        }

        /// <summary>
        /// For a Select statement, setting Select 'a', From 'T' and Where 'x=1' gives 'SELECT a\n
        /// FROM T\n WHERE x=1\n\n'. Unset clauses still add a newline, because a null string
        /// concatenates as empty. The other statement types produce no head, only the joined
        /// clauses. Exceptions are logged, and whatever text has been built so far is returned.
        /// </summary>
        public string GetSQL()
        {
            var sql = String.Empty;

            try
            {
                switch (SQLStatementType)
                {
                    case StatementType.Select:
                        sql = Select;
                        break;
                    case StatementType.Update:
                        break;
                    case StatementType.Insert:
                        break;
                    case StatementType.Delete:
                        break;
                    default:
                        break;
                }
                sql = sql + "\n" + From;
                sql = sql + "\n" + Where;
                sql = sql + "\n" + GroupBy;
                sql = sql + "\n" + OrderBy;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return sql;
        }
        public enum StatementType
        {
            Select = 1,
            Update = 2,
            Insert = 3,
            Delete = 4
        }
    }
    /// <summary>
    /// Builds one statement as text over several calls. Select, SelectAll or a Start_ method sets
    /// the head, and condition methods add to the WHERE text joined by AND. AddUpdateSet and
    /// AddInsertField fill the SET part and the column and value lists, and Sort fills ORDER BY.
    /// ToString then assembles the result. Values are written into the text: strings go through
    /// VNString.SurroundSingleQuote, dates through FormatDate, and numbers as plain decimals.
    /// </summary>
    public class SQLStatementBuilder
    {
        /// <summary>
        /// The insert column and value lists grow together in AddInsertField and only join the head
        /// when FinishInsert runs.
        /// </summary>
        private string _insertFields;
        private string _insertValues;
        private string _set;
        /// <summary>
        /// The statement head. Each Select, SelectAll or Start_ call replaces it but leaves the
        /// other fields alone, so clauses from earlier calls carry over to a new head.
        /// </summary>
        private string _sqlStatement;
        /// <summary>
        /// Conditions without the WHERE keyword; the Where property adds the keyword.
        /// </summary>
        private string _where;
        /// <summary>
        /// Sort entries, starting with a space; ToString adds 'ORDER BY' in front.
        /// </summary>
        private string _orderBy;

        /// <summary>
        /// Use this function only if you must
        /// There is a better way of constructing this query
        /// where only required fields are mentioned
        /// </summary>
        /// <param name="table"></param>
        public void SelectAll(string table)
        {
            // Replaces the head with a select of every column of the given table.
            StringBuilder statement = new StringBuilder();
            statement.Append("SELECT  * ");
            statement.Append(" FROM " + MqCenUtils.BracketString(table));
            _sqlStatement = statement.ToString();
        }

        /// <summary>
        /// A top of 0 means no TOP clause; the other overloads pass 0 or wrap the single field in
        /// an array.
        /// </summary>
        public void Select(string field, string mainDataTable)
        {
            Select(field, mainDataTable, 0);
        }

        public void Select(string field, string mainDataTable, int top)
        {
            string[] fields = new string[] { field };
            Select(fields, mainDataTable, top);
        }

        public void Select(string[] fields, string mainDataTable)
        {
            Select(fields, mainDataTable, 0);
        }

        /// <summary>
        /// Each field goes through BracketString, with ', ' between fields and none after the last.
        /// With fields a and b and top 10, the head is 'SELECT  TOP 10 ', then the two names, then
        /// ' FROM ' and the table. An empty array leaves no column list.
        /// </summary>
        public void Select(string[] fields, string mainDataTable, int top)
        {
            StringBuilder statement = new StringBuilder();
            statement.Append("SELECT ");

            // -1 to 1, -1 means show all, I am covering for all possibilities here
            if (top > 0)
            {
                statement.Append(" TOP " + top + " ");
            }

            int fieldCount = fields.Count();
            int i = 0;
            foreach (string field in fields)
            {
                i++;

                // The running counter spots the last field so that no trailing comma is written.
                if (i == fieldCount)
                {
                    statement.Append(MqCenUtils.BracketString(field));
                }
                else
                {
                    statement.Append(MqCenUtils.BracketString(field) + ", ");
                }
            }
            statement.Append(" FROM " + MqCenUtils.BracketString(mainDataTable));
            _sqlStatement = statement.ToString();
        }

        /// <summary>
        /// Values are inserted as given, comma-separated and not quoted, so string values must
        /// already carry their quotes. For example, values 1, 2, 3 produce the field followed by '
        /// IN ( 1,2,3)'. An empty list adds no condition at all rather than an empty IN, and a null
        /// list throws at Count.
        /// </summary>
        public void AddINCondition(string field, List<string> values)
        {
            if (values.Count > 0)
            {
                string valueStr = MqCenUtils.BracketString(field) + " IN ( ";
                for (int i = 0; i < values.Count; i++)
                {
                    string value = values[i];
                    if (i == values.Count - 1)
                    {
                        valueStr += value;
                    }
                    else
                    {
                        valueStr += value + ",";
                    }
                }

                valueStr += ")";
                AndToWhere_Simple(valueStr);
            }
        }

        public void AddCondition_IsNull(string field)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " IS NULL ");
        }

        public void AddCondition_IsNotNull(string field)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " IS NOT NULL ");
        }

        /// <summary>
        /// Embeds the other builder's whole text, including its head, WHERE and ORDER BY, inside
        /// 'IN ( )'; a null builder adds nothing.
        /// </summary>
        public void AddINCondition(string field, SQLStatementBuilder subQuery)
        {
            if (subQuery != null)
            {
                string valueStr = MqCenUtils.BracketString(field) + " IN ( " + subQuery.ToString() + ")";

                AndToWhere_Simple(valueStr);
            }
        }

        /// <summary>
        /// With addWildcards, 'abc' becomes '%abc%' before quoting, which matches it anywhere in
        /// the column value.
        /// </summary>
        public void AddLikeCondition(string field, string value, bool addWildcards)
        {
            if (addWildcards)
            {
                value = "%" + value + "%";
            }
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " Like " + VNString.SurroundSingleQuote(value));
        }

        public void AddEqualCondition(string field, string value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " = " + VNString.SurroundSingleQuote(value));
        }

        public void AddEqualCondition(string field, DateTime value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " = " + FormatDate(value));
        }

        /// <summary>
        /// Integer overloads write the number unquoted, e.g. 5 gives the field followed by ' = 5'.
        /// </summary>
        public void AddEqualCondition(string field, int value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " = " + value);
        }

        /// <summary>
        /// The DeclaredDtsField overloads only use the field's Name and forward to the string-named
        /// overloads.
        /// </summary>
        public void AddEqualCondition(DeclaredDtsField field, string value)
        {
            AddEqualCondition(field.Name, value);
        }

        public void AddEqualCondition(DeclaredDtsField field, int value)
        {
            AddEqualCondition(field.Name, value);
        }

        public void AddNotEqualCondition(string field, int value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " <> " + value);
        }

        public void AddLTCondition(string field, DateTime value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " < " + FormatDate(value));
        }

        public void AddLTECondition(string field, DateTime value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " <= " + FormatDate(value));
        }

        public void AddLTECondition(DeclaredDtsField field, DateTime value)
        {
            AddLTECondition(field.Name, value);
        }

        public void AddGTCondition(string field, int value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " > " + value);
        }

        public void AddGTCondition(string field, DateTime value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " > " + FormatDate(value));
        }

        public void AddGTECondition(string field, int value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " >= " + value);
        }

        public void AddGTECondition(string field, DateTime value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " >= " + FormatDate(value));
        }

        public void AddLTCondition(string field, int value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " < " + value);
        }

        public void AddLTECondition(string field, int value)
        {
            AndToWhere_Simple(MqCenUtils.BracketString(field) + " <= " + value);
        }

        /// <summary>
        /// Joins a new condition with ' AND ' when one already exists, so 'a = 1' then 'b = 2'
        /// gives 'a = 1 AND b = 2'. No parentheses are added here; AndToAllWhere is the variant
        /// that groups both sides.
        /// </summary>
        private void AndToWhere_Simple(string appendToWhere)
        {
            if (!String.IsNullOrEmpty(_where))
            {
                _where += " AND ";
            }
            _where += appendToWhere;
        }

        /// <summary>
        /// Writes ' SET ' before the first assignment and ', ' before each later one, so callers
        /// only append 'field = value'.
        /// </summary>
        private void PrepareSetClause()
        {
            if (!String.IsNullOrEmpty(_set))
            {
                _set += ", ";
            }
            else
            {
                _set = " SET ";
            }
        }

        /// <summary>
        /// Opens the column list with ' ( ' on the first call and adds ', ' after that; the closing
        /// parenthesis comes from FinishInsert.
        /// </summary>
        private void PrepareInsertFieldClause()
        {
            if (!String.IsNullOrEmpty(_insertFields))
            {
                _insertFields += ", ";
            }
            else
            {
                _insertFields = " ( ";
            }
        }

        /// <summary>
        /// Opens the value list with ' VALUES ( ' on the first call and adds ', ' after that. Each
        /// AddInsertField calls both Prepare methods once, which keeps columns and values aligned.
        /// </summary>
        private void PrepareInsertValuesClause()
        {
            if (!String.IsNullOrEmpty(_insertValues))
            {
                _insertValues += ", ";
            }
            else
            {
                _insertValues = " VALUES ( ";
            }
        }

        /// <summary>
        /// Sets only the head; conditions added later become its WHERE line in ToString.
        /// </summary>
        public void Start_Delete(string table)
        {
            StringBuilder str = new StringBuilder();
            str.Append("DELETE  FROM  " + MqCenUtils.BracketString(table));
            _sqlStatement = str.ToString();
        }

        /// <summary>
        /// Sets only the head; ToString places the SET text from AddUpdateSet after it.
        /// </summary>
        public void Start_Update(string table)
        {
            StringBuilder str = new StringBuilder();
            str.Append("UPDATE  " + MqCenUtils.BracketString(table));
            _sqlStatement = str.ToString();
        }

        /// <summary>
        /// The column and value lists are not part of the head; AddInsertField calls and then
        /// FinishInsert must follow before ToString.
        /// </summary>
        public void Start_Insert(string table)
        {
            _sqlStatement = "INSERT  " + MqCenUtils.BracketString(table);
        }

        public void AddInsertField(string field, int value)
        {
            PrepareInsertFieldClause();
            _insertFields += MqCenUtils.BracketString(field);
            PrepareInsertValuesClause();
            _insertValues += value;
        }

        /// <summary>
        /// A null string adds neither the column nor the value, so the two lists stay aligned.
        /// </summary>
        public void AddInsertField(string field, string value)
        {
            if (value != null)
            {
                PrepareInsertFieldClause();
                _insertFields += MqCenUtils.BracketString(field);
                PrepareInsertValuesClause();
                _insertValues += VNString.SurroundSingleQuote(value);
            }
        }

        /// <summary>
        /// Writes 1 or 0 using SQLBoolean.BooleanInt.
        /// </summary>
        public void AddInsertField(string field, bool value)
        {
            PrepareInsertFieldClause();
            _insertFields += MqCenUtils.BracketString(field);
            PrepareInsertValuesClause();
            if (value)
            {
                _insertValues += (int)SQLBoolean.BooleanInt.True;
            }
            else
            {
                _insertValues += (int)SQLBoolean.BooleanInt.False;
            }
        }

        /// <summary>
        /// Appends the column list, ') ', the value list and ') ' to the head. Each call appends
        /// the lists again, so it should run once per statement. With no AddInsertField calls the
        /// lists are null, and only the two ') ' are added.
        /// </summary>
        public void FinishInsert()
        {
            _sqlStatement = _sqlStatement + _insertFields + ") " + _insertValues + ") ";
        }

        /// <summary>
        /// A null value skips the assignment entirely; AddUpdateSet(field) is the overload that
        /// writes NULL.
        /// </summary>
        public void AddUpdateSet(string field, string value)
        {
            if (value != null)
            {
                PrepareSetClause();
                _set = _set + MqCenUtils.BracketString(field) + " = " + VNString.SurroundSingleQuote(value);
            }
        }

        public void AddUpdateSet(string field, int value)
        {
            PrepareSetClause();
            _set = _set + MqCenUtils.BracketString(field) + " = " + value;
        }

        public void AddUpdateSet(string field, DateTime value)
        {
            PrepareSetClause();
            string strLiteral = FormatDate(value);
            _set = _set + MqCenUtils.BracketString(field) + " = " + strLiteral;
        }

        /// <summary>
        /// Builds an ODBC timestamp escape: '{ts ' plus the value as yyyy-MM-dd HH:mm:ss in 24-hour
        /// time, then ' }'. Fractional seconds are dropped.
        /// </summary>
        private string FormatDate(DateTime value)
        {
            string strDate = value.ToString("yyyy-MM-dd HH:mm:ss");
            return "{ts '%1' }".Replace("%1", strDate);
        }

        public void AddUpdateSet(string field)
        {
            PrepareSetClause();
            _set = _set + MqCenUtils.BracketString(field) + " = NULL";
        }

        /// <summary>
        /// Assembles the head, then the SET text if any, then the Where text, then ORDER BY if any,
        /// each on a new line; the Where line is added even when it is empty. An update of T
        /// setting a = 1 where b = 2 gives the head, a newline with ' SET ' and the assignment, and
        /// a newline with 'WHERE ' and the condition. The insert lists are not read here, which is
        /// why FinishInsert has to run first.
        /// </summary>
        public override string ToString()
        {
            string theSQLStr;

            theSQLStr = _sqlStatement;
            if (!String.IsNullOrEmpty(_set))
            {
                theSQLStr = theSQLStr + "\n" + _set;
            }
            theSQLStr = theSQLStr + "\n" + Where;
            if (!String.IsNullOrEmpty(_orderBy))
            {
                theSQLStr = theSQLStr + "\nORDER BY " + _orderBy;
            }
            return theSQLStr;
        }

        /// <summary>
        /// An empty string when no condition has been added, otherwise 'WHERE ' followed by the
        /// conditions.
        /// </summary>
        public string Where
        {
            get
            {
                string whereStmt = "";
                if (!String.IsNullOrEmpty(_where))
                {
                    whereStmt = "WHERE " + _where;
                }
                return whereStmt;
            }
        }

        /// <summary>
        /// The conditions without the keyword; null when none have been added.
        /// </summary>
        public string WhereCondition
        {
            get
            {
                return _where;
            }
        }

        /// <summary>
        /// Groups the existing conditions through VNString.AddParentheses and wraps the new text in
        /// literal parentheses, so an OR inside either side stays in its own group. For example,
        /// adding 'c = 3' gives the grouped existing text followed by ' AND (c = 3) '. Null or
        /// empty input is ignored.
        /// </summary>
        public void AndToAllWhere(string whereToAppend)
        {
            if (!String.IsNullOrEmpty(whereToAppend))
            {
                if (String.IsNullOrEmpty(_where))
                {
                    _where = VNString.AddParentheses(whereToAppend);
                }
                else
                {
                    _where = VNString.AddParentheses(_where) + " AND (" + whereToAppend + ") ";
                }
            }
        }

        /// <summary>
        /// Adds one ORDER BY entry. Descending appends ' DESC ', and ascending adds no keyword,
        /// which SQL reads as ascending. Entries keep call order, so the first Sort call is the
        /// primary sort key.
        /// </summary>
        public void Sort(string field, OrderDirection direction)
        {
            string sortStr = "";
            if (direction == OrderDirection.Descending)
            {
                sortStr = " DESC ";
            }

            if (!String.IsNullOrEmpty(_orderBy))
            {
                _orderBy += ", ";
            }
            else
            {
                _orderBy = " ";
            }

            _orderBy += MqCenUtils.BracketString(field) + sortStr;
        }

        /// <summary>
        /// Ascending sort on the field.
        /// </summary>
        public void Sort(string field)
        {
            Sort(field, OrderDirection.Ascending);
        }
    }
}
