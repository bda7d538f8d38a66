using System;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// A Census user: a record of the users project (tblUser).
    /// </summary>
    public class UserAccount
    {
        public const string FLD_ID = "nID";

        /// <summary>
        /// The ID of the user of that name, 0 when the server has none.
        /// </summary>
        public static int GetUserID(string userName, MqCensusSessionCore session)
        {
            try
            {
                return (int)VNUser.GetUserID(userName ?? "", session.DataStore(VNDataStore.DataStoreType.USERS));
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
    }
}
