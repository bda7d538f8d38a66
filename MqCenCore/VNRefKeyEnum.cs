namespace MqCenCore
{
    /// <summary>
    /// Reference values that the classic web pages share with the .NET parts.
    /// </summary>
    public class VNRefKeyEnum
    {
        /// <summary>
        /// The LogonType parameter of logon.asp: how the user was signed in before reaching it.
        /// </summary>
        public enum VNRefLogonType
        {
            LogonType_CensusHostReportPageLink = 4
        }
    }
}
