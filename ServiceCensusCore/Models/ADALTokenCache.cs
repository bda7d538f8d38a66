using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.IdentityModel.Clients.ActiveDirectory;

namespace ServiceCensusCore.Models
{
    /// <summary>
    /// The Adal lib uses this cache to keep track of ACs. We store this in 
    /// a well known location so that only server based apps can call SCC
    /// </summary>
    public class ADALTokenCache : TokenCache
    {
        /// <summary>
        /// Key for this user's entry in the shared list; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        private string User;
        private UserTokenCache Cache;

        /// <summary>
        /// Creates the cache without an owning user and resets the stored entries
        /// </summary>
        public ADALTokenCache()
        {
            // This instance hooks no notifications, so it never reads or writes the shared list
            // afterwards.
            ApplicationDbContext.UserTokenCacheList = new List<UserTokenCache>();
        }
        /// <summary>
        /// User who will own these abilities
        /// </summary>
        /// <param name="user">EMail of person acting as</param>
        public ADALTokenCache(string user)
        {
            User = user;
            this.AfterAccess = AfterAccessNotification;
            this.BeforeAccess = BeforeAccessNotification;
            this.BeforeWrite = BeforeWriteNotification;

            // The shared list must exist before it can be used as a lock object.
            if (ApplicationDbContext.UserTokenCacheList == null)
            {
                ApplicationDbContext.UserTokenCacheList = new List<UserTokenCache>();
            }
            // The list itself is the lock shared by every instance, so all reads and writes of it
            // go through this lock.
            lock (ApplicationDbContext.UserTokenCacheList)
            {
                Cache = ApplicationDbContext.UserTokenCacheList.FirstOrDefault(c => c.webUserUniqueId == User);
            }
            // Loads the stored bits for this user, or null when the user has no entry yet.
            this.Deserialize((Cache == null) ? null : Cache.cacheBits);
        }

        public override void Clear()
        {
            // Entries are dropped both in memory and in the shared list, so a new instance for the
            // same user starts empty.
            base.Clear();
            lock (ApplicationDbContext.UserTokenCacheList)
            {
                ApplicationDbContext.UserTokenCacheList.RemoveAll(c => c.webUserUniqueId == User);
            }
        }

        // Notification raised before ADAL accesses the cache.
        // This is your chance to update the in-memory copy from the store, if the in-memory version is stale
        void BeforeAccessNotification(TokenCacheNotificationArgs args)
        {
            lock (ApplicationDbContext.UserTokenCacheList)
            {
                if (Cache == null)
                {
                    // first time access
                    Cache = ApplicationDbContext.UserTokenCacheList.FirstOrDefault(c => c.webUserUniqueId == User);
                }
                else
                {   // retrieve last write from the store
                    // Only LastWrite is projected, so timestamps can be compared before the whole
                    // entry is reloaded.
                    var status = from e in ApplicationDbContext.UserTokenCacheList
                                 where (e.webUserUniqueId == User)
                                 select new
                                 {
                                     LastWrite = e.LastWrite
                                 };
                    var latest = status.FirstOrDefault();
                    // if the in-memory copy is older than the persistent copy
                    if (latest != null && latest.LastWrite > Cache.LastWrite)
                    {
                        // read from storage, update in-memory copy
                        Cache = ApplicationDbContext.UserTokenCacheList.FirstOrDefault(c => c.webUserUniqueId == User);
                    }
                }
            }
            // Deserialize runs on every access, even when Cache was not replaced.
            this.Deserialize((Cache == null) ? null : Cache.cacheBits);
        }

        // Notification raised after ADAL accessed the cache.
        // If the HasStateChanged flag is set, ADAL changed the content of the cache
        void AfterAccessNotification(TokenCacheNotificationArgs args)
        {
            // if state changed
            if (this.HasStateChanged)
            {
                Cache = new UserTokenCache
                {
                    webUserUniqueId = User,
                    cacheBits = this.Serialize(),
                    LastWrite = DateTime.Now
                };
                lock (ApplicationDbContext.UserTokenCacheList)
                {
                    // Removing by user before adding keeps at most one entry per user in the list.
                    ApplicationDbContext.UserTokenCacheList.RemoveAll(c => c.webUserUniqueId == User);
                    if (Cache.UserTokenCacheId == 0) //is a new UTC
                        ApplicationDbContext.UserTokenCacheList.Add(Cache);
                    else // its an update of an existing one so we need to pull out and update
                    {
                        ApplicationDbContext.UserTokenCacheList.Remove(Cache);
                        ApplicationDbContext.UserTokenCacheList.Add(Cache);
                    }
                }

                // Resetting the flag stops the same state from being written again on the next
                // access.
                this.HasStateChanged = false;
            }
        }

        void BeforeWriteNotification(TokenCacheNotificationArgs args)
        {
        }
    }
}
