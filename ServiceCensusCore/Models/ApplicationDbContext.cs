using System.Collections.Generic;
using System.Web;

namespace ServiceCensusCore.Models
{
    /// <summary>
    /// Now use this class to hold the ADAL Cache entry
    /// since we no longer use a database
    /// </summary>
    public static class ApplicationDbContext
    {
        /// <summary>
        /// Null until assigned; one static list is shared by every request and lost on restart.
        /// </summary>
        public static List<UserTokenCache> UserTokenCacheList
        {
            get;
            set;
        }
    }
}
