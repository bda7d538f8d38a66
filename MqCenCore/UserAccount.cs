namespace MqCenCore
{
    /// <summary>
    /// A Census user: a record of the users project (tblUser).
    /// </summary>
    public class UserAccount
    {
        public const string FLD_ID = "nID";
    }
}
