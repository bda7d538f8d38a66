using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// Which objects of a feature the session's user may use: rows of tblSecurity (feature, object, group) in the users
    /// database, beside the objects' own table.
    /// </summary>
    public class MqSecurityManager
    {
        public enum SecurityFeature
        {
            DashboardWidget = 1
        }

        private readonly MqCensusSessionCore _session;

        public MqSecurityManager(MqCensusSessionCore session)
        {
            _session = session;
        }

        public string GetAvailableObjectsSQL(SecurityFeature feature)
        {
            long userID = VNUser.GetUserID(_session.GetUserName(), _session.DataStore(VNDataStore.DataStoreType.USERS));
            return "SELECT * FROM [tbl" + feature + "s] WHERE [nID] IN (SELECT [nObjectID] FROM [tblSecurity] WHERE [nFeature] = " + (int)feature +
                " AND [nGroupID] IN (SELECT [nGroupID] FROM [tblGroupMembers] WHERE [nUserID] = " + userID + ")) ORDER BY [nID]";
        }
    }
}
