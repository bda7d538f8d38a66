using System;
using System.Web;
using System.ComponentModel.DataAnnotations;

namespace ServiceCensusCore.Models
{
    /// <summary>
    /// Used to store along side Census the ADAL token cache
    /// we attached to the user.
    /// </summary>
    public class UserTokenCache
    {
        /// <summary>
        /// Data annotation that marks this property as the key wherever the type is mapped.
        /// </summary>
        [Key]
        public int UserTokenCacheId { get; set; }
        public string webUserUniqueId { get; set; }

        public byte[] cacheBits { get; set; }
        public DateTime LastWrite { get; set; }
    }
}
