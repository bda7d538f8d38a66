/*
 * Adds a user to a named group in the users database. It looks up the group's and the user's nID
 * by name and inserts a tblGroupMembers row when that pair has none yet.
 */
using System;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// A Census user group (tblGroups of the users database) and its members (tblGroupMembers).
    /// </summary>
    public class UserGroup
    {
        public static class BuiltinGroups
        {
            public static readonly UserGroup Users = new UserGroup(null, "Users");
        }

        private readonly MqCensusSessionCore _session;

        public UserGroup(MqCensusSessionCore session, string name)
        {
            _session = session;
            Name = name;
        }

        public string Name { get; private set; }

        public bool AddMember(string userName)
        {
            try
            {
                VNDataStore users = _session.DataStore(VNDataStore.DataStoreType.USERS);
                int groupID = MqCenUtils.IfNullL(users.ExecuteScalar("SELECT [nID] FROM [tblGroups] WHERE [tName] = " + VNString.SurroundSingleQuote(Name)));
                int userID = MqCenUtils.IfNullL(users.ExecuteScalar("SELECT [nID] FROM [tblUser] WHERE [tName] = " + VNString.SurroundSingleQuote(userName)));
                // A 0 for either ID means that name was not found, which is reported as false
                // rather than as an error.
                if (groupID == 0 || userID == 0)
                {
                    return false;
                }
                // The count check keeps memberships unique: adding an existing member inserts
                // nothing and still returns true.
                if (MqCenUtils.IfNullL(users.ExecuteScalar("SELECT COUNT(*) FROM [tblGroupMembers] WHERE [nGroupID] = " + groupID + " AND [nUserID] = " + userID)) == 0)
                {
                    users.ExecuteNonQuery("INSERT INTO [tblGroupMembers] ([nGroupID], [nUserID]) VALUES (" + groupID + ", " + userID + ")");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Data store errors are logged and rethrown wrapped, unlike unknown names, which
                // return false.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
