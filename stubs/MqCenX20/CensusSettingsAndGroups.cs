// Stand-in for the Census setting and group manager coclasses: settings are rows of the settings table, reached through
// the connection the caller hands in; groups and their members are rows of the users database.
using System;
using System.Data;
using System.Linq;
using MqDBTools404;
using MqUtilsNET;

namespace MqCenX20
{
    public class CMqSettingClass : CMqSetting
    {
        public string GetSettingValue(ref ADODB.Connection cnSettings, ref cenSetting lngSettingID)
        {
            object affected;
            ADODB.Recordset setting = cnSettings.Execute("SELECT [tValue] FROM [tblSettings] WHERE [nID] = " + (int)lngSettingID, out affected, 0);
            return setting.EOF ? "" : MqCenUtils.IfNull(setting.Fields[0]);
        }
    }

    public class CMqGroupMgrClass : CMqGroupMgr
    {
        private CMqDataStore _users;

        public void Initialize(object objUsersDS)
        {
            _users = (CMqDataStore)objUsersDS;
        }

        public object GetGroups(bool blnGetAllGroups, object User, ref object arrGroupIDs)
        {
            string sql = "SELECT g.[nID], g.[tName] FROM [tblGroups] g" + (blnGetAllGroups ? "" :
                " JOIN [tblGroupMembers] m ON m.[nGroupID] = g.[nID] JOIN [tblUser] u ON u.[nID] = m.[nUserID] WHERE u.[" + (User is string ? "tName" : "nID") + "] = '" + Convert.ToString(User).Replace("'", "''") + "'");
            DataSet groups = new DataSet();
            new SqlServer.OleDb.OleDbDataAdapter(sql, new SqlServer.OleDb.OleDbConnection(_users.ConnectionString())).Fill(groups);
            arrGroupIDs = groups.Tables[0].Rows.Cast<DataRow>().Select(r => r[0]).ToArray();
            return groups.Tables[0].Rows.Cast<DataRow>().Select(r => r[1]).ToArray();
        }
    }
}
