using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// The users of the users database.
    /// </summary>
    public static class VNUser
    {
        public static long GetUserID(string userName, VNDataStore users)
        {
            return MqCenUtils.IfNullL(users.ExecuteScalar("SELECT [nID] FROM [tblUser] WHERE [tName] = " + userName.SurroundSingleQuote()));
        }
    }
}
