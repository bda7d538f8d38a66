/*
 * Answers view questions from two databases. The session supplies both the system data store and
 * the users data store. GetAvailableViewIDs reads the user's groups from the users store, then the
 * views of those groups from the system store, and joins them in code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// The web views of the projects (tblViews in the system database) and the groups that may see them (tblViewGroups).
    /// </summary>
    public class MqViewsManager
    {
        private readonly MqCensusSessionCore _session;

        public MqViewsManager(MqCensusSessionCore session)
        {
            _session = session;
        }

        private VNDataStore SystemDataStore
        {
            // Each access asks the session for its Shared_CoreTables data store anew.
            get { return _session.DataStore(VNDataStore.DataStoreType.Shared_CoreTables); }
        }

        public string GetProjectNameContainingView(int viewID)
        {
            return MqCenUtils.IfNull(SystemDataStore.ExecuteScalar(
                "SELECT [tName] FROM [tblProjects] WHERE [nID] = (SELECT [nProjectID] FROM [tblViews] WHERE [nID] = " + viewID + ")"));
        }

        public string GetViewURL(int viewID)
        {
            return MqCenUtils.IfNull(SystemDataStore.ExecuteScalar("SELECT [tURL] FROM [tblViews] WHERE [nID] = " + viewID));
        }

        public List<int> GetAvailableViewIDs()
        {
            VNDataStore users = _session.DataStore(VNDataStore.DataStoreType.USERS);
            // The Select is lazy over rows that were already fetched. Any() and string.Join each
            // walk those rows again, but the query runs only once.
            IEnumerable<object> groups = users.ExecuteQuery("SELECT [nGroupID] FROM [tblGroupMembers] WHERE [nUserID] = " + VNUser.GetUserID(_session.GetUserName(), users))
                .Tables[0].Rows.Cast<DataRow>().Select(r => r[0]);
            // Without this check, an empty IN () would make the SQL invalid.
            if (!groups.Any())
            {
                return new List<int>();
            }
            // For groups 3 and 7 the list becomes "IN (3, 7)". DISTINCT keeps a view that both
            // groups may see from appearing twice.
            return SystemDataStore.ExecuteQuery("SELECT DISTINCT [nViewID] FROM [tblViewGroups] WHERE [nGroupID] IN (" + string.Join(", ", groups) + ")")
                .Tables[0].Rows.Cast<DataRow>().Select(r => MqCenUtils.IfNullL(r[0])).ToList();
        }
    }
}
