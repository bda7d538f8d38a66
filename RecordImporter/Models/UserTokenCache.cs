/*
 * One user's serialized token cache bytes, matched by webUserUniqueId; LastWrite lets
 * ADALTokenCache detect a newer stored copy.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace RecordImporter.Models
{
    public class UserTokenCache
    {
        [Key]
        public int UserTokenCacheId { get; set; }
        public string webUserUniqueId { get; set; }
        public byte[] cacheBits { get; set; }
        public DateTime LastWrite { get; set; }
    }
}
