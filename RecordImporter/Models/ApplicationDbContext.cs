/*
 * Static in-memory list shared by every ADALTokenCache; null until first set.
 */
using System.Collections.Generic;
using System.Web;

namespace RecordImporter.Models
{
    public static class ApplicationDbContext
    {
        public static List<UserTokenCache> UserTokenCacheList { get; set; }
    }
}
