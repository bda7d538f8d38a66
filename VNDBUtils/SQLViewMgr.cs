/*
 * Creates, checks and drops SQL Server views in the dbo schema through one VNDataStore. It
 * brackets each view name and doubles any "]" so the name stays a single identifier. ExistsInDB
 * and Delete log errors instead of throwing them.
 */
using System;
using MqDBTools404;
using MqUtilsNET;

namespace VNDBUtils
{
    public class SQLViewMgr
	{
        private const String FLD_OBJECT_ID = "object_id";

        private const String TBL_SYS_VIEWS = "sys.views";

		private VNDataStore _ds;
		
		public SQLViewMgr(VNDataStore ds) {
			_ds = ds;
		}
		
		public void Create(string viewName, string sqlOfView) {
			// Does nothing when the view already exists, so this method never replaces an existing
			// definition.
			if(!ExistsInDB(viewName)) {
				string sql =  "CREATE VIEW [dbo].[" + viewName.Replace("]", "]]") + "] AS \n" +
						sqlOfView;
                _ds.ExecuteScalar(sql);
                MqEventLog.LogInformation("SQLViewMgr.Create: Created view:" + viewName, MqEventLog.EventLogLevel.Diagnostic);
            }
		}

		public bool ExistsInDB(string viewName)
		{
            Boolean bExists = false;
			try {
                String sql = String.Concat("SELECT Count(*) FROM ", TBL_SYS_VIEWS,
                    " WHERE ", FLD_OBJECT_ID, " = OBJECT_ID(N'[dbo].[", viewName.Replace("]", "]]").Replace("'", "''"), "]')");
                if (MqCenUtils.IfNullL(_ds.ExecuteScalar(sql)) > 0) { bExists = true; }
                MqEventLog.LogInformation("SQLViewMgr.ExistsInDB: View:" + viewName + " exists? " + bExists.ToString(),
                    MqEventLog.EventLogLevel.Diagnostic);
			} catch(Exception ex) {
                MqEventLog.LogError(ex);
			}
            return bExists;
		}
		
		public void Delete(string viewName) {
			try {
				string sql =  "DROP VIEW [dbo].[" + viewName.Replace("]", "]]") + "] " ;
				_ds.ExecuteNonQuery(sql);
				
				MqEventLog.LogInformation("SQLViewMgr.Delete: view:" + viewName, MqEventLog.EventLogLevel.Diagnostic);
			} catch(Exception ex) {
				MqEventLog.LogError(ex);
			}
		}
		public void ReCreate(string viewName, string sqlOfView) {
			// Delete swallows its own errors. If the drop fails, Create still runs, finds the view
			// present and leaves the old definition in place.
			Delete(viewName);
			Create(viewName, sqlOfView);
		}

	}
}
