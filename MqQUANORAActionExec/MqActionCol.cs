/*
 * Holds a list of VNAction objects loaded from the action-execution table joined to the action
 * definitions. Callers can look up an action by ID, read the count or walk the list with foreach.
 * Load builds one SQL query, runs it on the actions data store and turns each returned row into a
 * VNAction bound to the users data store. Load only appends, so a collection loaded twice holds
 * the rows of both calls. Errors are logged and reported as false or null, not thrown.
 */
using System;
using System.Collections.Generic;
using VNDBUtils;
using MqDBTools404;
using MqCenCore;
using MqUtilsNET;
using System.Data;


namespace MqQUANORAActionExec
{
    public class MqActionCol
    {
        /// <summary>
        /// Load fills this list in query order; no method removes entries.
        /// </summary>
        private List<VNAction> _lstActions = new List<VNAction>();

        public bool Exists(int actionID)
        {
            try
            {
                // Matching is on VNAction.ID alone.
                return _lstActions.Exists(x => x.ID == actionID);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        public int Count
        {
            get
            {
                return _lstActions.Count;
            }
        }

        public VNAction Item(int actionID)
        {
            try
            {
                // Exists and Find each scan the list, so a lookup may walk it twice. When several
                // entries share an ID, the first in list order is returned; an absent ID gives
                // null.
                if (Exists(actionID))
                {
                    return _lstActions.Find(x => x.ID == actionID);
                }
                else
                { return null; }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }

        public bool Load(string where, VNDataStore actionsDB, VNDataStore usersDB)
        {
            try
            {
                // The numbered comments give each column's position in the row handed to
                // VNAction.Load; adding, removing or reordering columns shifts those positions.
                // The LEFT JOIN keeps execution rows with no matching definition. Their [B]
                // columns are null, and a <> comparison with null is not true, which is why the
                // filter also accepts IS NULL.
                string sql = "SELECT [A].[" + VNAction.FLD_ID + "], [A].[" +         // 0
                VNAction.FLD_COMPOSITE_ID + "], [A].[" +                            // 1
                VNAction.FLD_ACTION_ID + "], [A].[" +                               // 2
                VNAction.FLD_ORDER + "], [A].[" +                                   // 3
                VNAction.FLD_EXEC_STATUS + "], [A].[" +                             // 4
                VNAction.FLD_TIME_STAMP_START + "], [A].[" +                        // 5
                VNAction.FLD_TIME_STAMP_END + "], [B].[" +                          // 6
                VNAction.FLD_BRIEF_DECRIPTION + "], [B].[" +                        // 7
                VNAction.DtsFields.EventType.Name + "], [B].[" +                    // 8
                VNAction.FLD_TYPE + "], [B].[" +                    // 9
                "nSubstateID" + "], [B].[" +                    // 10
                VNAction.FLD_PREV_ACT_ID + "], [B].[" +                             // 11
                VNAction.FLD_TICKET_ID + "], [B].[" +                               // 12
                VNAction.FLD_TICKET_STATE + "],[B].[" +                             // 13
                VNAction.FLD_TICKET_OWNER + "], [B].[" +                            // 14
                VNAction.FLD_TICKET_STATUS + "],[B].[" +                            // 15
                VNAction.FLD_TICKET_DEFAULT_VALUES + "], [B].[" +                   // 16
                VNAction.FLD_COMMAND + "], [B].[" +                                 // 17
                VNAction.FLD_EMAIL_TO + "], [B].[" +                                // 18
                VNAction.FLD_EMAIL_CC + "],[B].[" +                                 // 19
                VNAction.FLD_EMAIL_FROM + "], [B].[" +                              // 20
                VNAction.FLD_EMAIL_SUBJECT + "], [B].[" +                           // 21
                VNAction.FLD_EMAIL_BODY + "], [B].[" +                              // 22
                VNAction.FLD_EMAIL_BODY_IS_HTML + "], [B].[" +                      // 23
                VNAction.FLD_ACTION_TASK + "], [B].[" +                             // 24
                VNAction.FLD_GROUP_NAME + "], [B].[" +                             // 25
                VNAction.FLD_AD_USER_NAME + "], [B].[" +                            // 26
                VNAction.FLD_AD_PASSWORD + "], [B].[" +                             // 27
                VNAction.FLD_AD_OU + "], [B].[" +                                   // 28
                VNAction.FLD_AD_DOMAIN + "], [B].[" +                               // 29
                VNAction.FLD_AD_FIRST_NAME + "], [B].[" +                           // 30
                VNAction.FLD_AD_LAST_NAME + "], [B].[" +                            // 31
                VNAction.FLD_AD_HOME_DIRECTORY + "], [B].[" +                       // 32
                VNAction.FLD_EMPLOYEE_ID + "], [B].[" +                             // 33
                VNAction.FLD_START_NO_EARLIER_THAN + "] " +                         // 34
                "FROM [tblActionExec] AS A LEFT JOIN [tblDts] AS B ON [A].[" + VNAction.FLD_ACTION_ID + "]=[B].[nID] WHERE ([B].[" + VNAction.FLD_ACTION_STATE + "]<>" +
                Constants.ACTION_STATE_CLOSED + " OR [B].[" + VNAction.FLD_ACTION_STATE + "] IS NULL)";

                // A null where throws here and Load returns false; an empty string adds no filter.
                // The caller's clause is wrapped in parentheses and joined with AND so that an OR
                // inside it cannot bypass the state filter. For example, "[A].[nID]=5" gives "...
                // IS NULL) AND ([A].[nID]=5) ORDER BY [A].[nID]".
                if (where.Length > 0)
                {
                    sql += " AND (" + where + ")";
                }

                // Ordering by the execution row ID fixes the order in which actions are added and
                // later enumerated.
                sql += " ORDER BY [A].[nID]";

                MqEventLog.LogInformation("Load Actions Col with " + sql, MqEventLog.EventLogLevel.DebugOutputWindow);

                // Only the first table of the result is read, and the using block disposes it
                // after its rows are turned into VNAction objects.
                using (DataTable dt = actionsDB.ExecuteQuery(sql).Tables[0])
                {
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow row in dt.Rows)
                        {
                            // If VNAction.Load throws partway through, the actions already added
                            // stay in the list and the method returns false.
                            VNAction act = new VNAction(usersDB);
                            act.Load(row);
                            _lstActions.Add(act);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        #region Enumerator

        /// <summary>
        /// Returning the list's enumerator is enough for foreach, which needs only a public
        /// GetEnumerator; the class does not implement IEnumerable.
        /// </summary>
        public List<VNAction>.Enumerator GetEnumerator()
        {
            return _lstActions.GetEnumerator();
        }

        #endregion
    }
}
