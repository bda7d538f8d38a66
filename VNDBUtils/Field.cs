/*
 * A field definition built on DtsFieldDef that keeps the data store collection it was created
 * with. It creates its ChoiceTable on first use and builds a DataAccessChoiceTable from its
 * choice-table settings on each GetChoiceList call.
 */
using System;
using MqUtilsNET;

namespace VNDBUtils
{
	public class Field : DtsFieldDef
	{
		public static readonly string TBL_DTS_FIELDS = "tblDtsFields";

		public static readonly string FLD_ID = "nID";
		public static readonly string FLD_CAPTION = "tCaption";
		public static readonly string FLD_BOUND_CONTROL = "tBoundControlName";
		public static readonly string FLD_DATA_TYPE = "nDataType";
		public static readonly string FLD_TAB_ID = "nDestinationTabID";

        public enum DataSizeEnum
        {
            Integer = 3,
            Long = 4,
            Double = 7
        }

		private ChoiceTable _choiceTable;
		/// <summary>
		/// Created on the first read and reused afterwards, so it is built once for the life of the
		/// field.
		/// </summary>
		public ChoiceTable ChoiceValues {
			get {
				if(_choiceTable == null) {
					_choiceTable = new ChoiceTable(this, _dsColl);
				}
				return _choiceTable;
			}
		}

		private DataAccessChoiceTable _dataAccessChoiceTable;

        private VNDataStoreCollection _dsColl;

        public Field(VNDataStoreCollection dsColl)
        {
            _dsColl = dsColl;
		}

        public DataAccessChoiceTable GetChoiceList(VNDataStoreCollection dataStores)
		{
			// Cleared first so that a failed build leaves no earlier list in the field. The
			// exception is then logged and rethrown.
			_dataAccessChoiceTable = null;
            
			try
			{
				// Get returns null, with a logged warning, when no store's ID matches
				// ChoiceTable_DSType.
				var dStore = dataStores.Get((int)this.ChoiceTable_DSType);

                _dataAccessChoiceTable = new DataAccessChoiceTable(dStore, this.ChoiceTable);

				_dataAccessChoiceTable.WhereConditions = this.ChoiceTable_Where;
			}
			catch (Exception e)
			{
                MqEventLog.LogError(e);
                throw;
			}
			return _dataAccessChoiceTable;
		}
	}
}
