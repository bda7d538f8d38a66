/*
 * Reads and writes per-user settings in tblUserOptions of the users database, falling back to the
 * Census session's own setting value when the user has none. Saving deletes the user's row for the
 * setting before inserting the new value, so this code leaves at most one row per user and
 * setting.
 */
using MqCenX20;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// Settings kept per user (tblUserOptions in the users database); a user without a value of his own has the server's.
    /// </summary>
    public class MqUserOptions
    {
        private readonly MqCensusSessionCore _session;

        public MqUserOptions(MqCensusSessionCore session)
        {
            _session = session;
        }

        private VNDataStore Users
        {
            get { return _session.DataStore(VNDataStore.DataStoreType.USERS); }
        }

        public string GetSettingValue(int settingID, long userID)
        {
            object value = Users.ExecuteScalar("SELECT [tValue] FROM [tblUserOptions] WHERE [nSettingID] = " + settingID + " AND [nUserID] = " + userID);
            // Only a null result falls back; any stored value, even an empty one, is returned as
            // the user's own.
            if (value != null)
            {
                return MqCenUtils.IfNull(value);
            }
            cenSetting setting = (cenSetting)settingID;
            return ((CMqCensusSession)_session.CenSessionApp).GetSettingValue(ref setting);
        }

        public void SaveSettingValue(int settingID, long userID, string value)
        {
            Users.ExecuteNonQuery("DELETE FROM [tblUserOptions] WHERE [nSettingID] = " + settingID + " AND [nUserID] = " + userID);
            Users.ExecuteNonQuery("INSERT INTO [tblUserOptions] ([nSettingID], [nUserID], [tValue]) VALUES (" + settingID + ", " + userID + ", " + value.SurroundSingleQuote() + ")");
        }
    }
}
