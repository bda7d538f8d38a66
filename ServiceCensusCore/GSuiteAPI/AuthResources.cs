using Google.Apis.Auth.OAuth2.Mvc;

namespace ServiceCensusCore
{
    /// <summary>
    /// The Google OAuth flow of the application, created by the first device import and used by its callback.
    /// </summary>
    public static class AuthResources
    {
        /// <summary>
        /// This stays null until it is set. One instance is shared by all requests.
        /// </summary>
        public static FlowMetadata AppFlowMetadata { get; set; }
    }
}
