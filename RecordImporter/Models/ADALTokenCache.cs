using Microsoft.IdentityModel.Clients.ActiveDirectory;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace RecordImporter.Models
{
    /// <summary>
    /// ADAL token cache that stores each user's serialized state in the shared
    /// ApplicationDbContext.UserTokenCacheList, keyed by webUserUniqueId. Every access to that list
    /// locks on the list itself.
    /// </summary>
    public class ADALTokenCache : TokenCache
    {
            private string User;
            private UserTokenCache Cache;
            public ADALTokenCache()
            {
                // Replaces the shared list, which drops the cached entries of every user.
                ApplicationDbContext.UserTokenCacheList = new List<UserTokenCache>();
            }

            public ADALTokenCache(string user)
            {
                User = user;
                AfterAccess = AfterAccessNotification;
                BeforeAccess = BeforeAccessNotification;
                BeforeWrite = BeforeWriteNotification;
                // The list is still null if no parameterless instance has been created yet.
                if (ApplicationDbContext.UserTokenCacheList == null)
                    ApplicationDbContext.UserTokenCacheList = new List<UserTokenCache>();
                
                // look up the entry in the database
                lock (ApplicationDbContext.UserTokenCacheList)
                {
                    Cache = ApplicationDbContext.UserTokenCacheList.Where(c => c.webUserUniqueId == User).FirstOrDefault();
                }
                // place the entry in memory
                this.Deserialize((Cache == null) ? null : Cache.cacheBits);
            }

            // clean up the database
            public override void Clear()
            {
                base.Clear();
                // base.Clear empties the in-memory cache first; only this user's stored entries
                // are then removed.
                lock (ApplicationDbContext.UserTokenCacheList)
                {
                    ApplicationDbContext.UserTokenCacheList.RemoveAll(c => c.webUserUniqueId == User);
                }
            }

            // Notification raised before ADAL accesses the cache.
            // This is your chance to update the in-memory copy from the DB, if the in-memory version is stale
            void BeforeAccessNotification(TokenCacheNotificationArgs args)
            {
                lock (ApplicationDbContext.UserTokenCacheList)
                {
                    // On first access the entry is read from the list. Afterwards it is reloaded
                    // only when the stored LastWrite is newer than the one held.
                    if (Cache == null)
                    {
                        // first time access
                        Cache = ApplicationDbContext.UserTokenCacheList.Where(c => c.webUserUniqueId == User).FirstOrDefault();
                    }
                    else
                    {   // retrieve last write from the DB
                        var status = from e in ApplicationDbContext.UserTokenCacheList
                                     where (e.webUserUniqueId == User)
                                     select new
                                     {
                                         LastWrite = e.LastWrite
                                     };
                        // if the in-memory copy is older than the persistent copy
                        if (status.FirstOrDefault().LastWrite > Cache.LastWrite)
                        {   // read from from storage, update in-memory copy
                            Cache = ApplicationDbContext.UserTokenCacheList.Where(c => c.webUserUniqueId == User).FirstOrDefault();
                        }
                    }
                }
                // place the entry in memory
                this.Deserialize((Cache == null) ? null : Cache.cacheBits);
            }

            // Notification raised after ADAL accessed the cache.
            // If the HasStateChanged flag is set, ADAL changed the content of the cache
            void AfterAccessNotification(TokenCacheNotificationArgs args)
            {
                // if state changed
                if (this.HasStateChanged)
                {
                    // Builds a new entry stamped with the current local time, which
                    // BeforeAccessNotification compares against.
                    Cache = new UserTokenCache
                    {
                        webUserUniqueId = User,
                        cacheBits = this.Serialize(),
                        LastWrite = DateTime.Now
                    };
                    // update the cache list

                    lock (ApplicationDbContext.UserTokenCacheList)
                    {
                        // Removing every entry for this user before adding keeps at most one entry
                        // per user in the list.
                        ApplicationDbContext.UserTokenCacheList.RemoveAll(c => c.webUserUniqueId == User);
                        if (Cache.UserTokenCacheId == 0)
                        {
                            ApplicationDbContext.UserTokenCacheList.Add(Cache); // this cache is new
                        }
                        else
                        {
                            ApplicationDbContext.UserTokenCacheList.Remove(Cache);
                            ApplicationDbContext.UserTokenCacheList.Add(Cache);
                        }
                    }
                    // Cleared so that later accesses do not write again unless ADAL changes the
                    // state.
                    this.HasStateChanged = false;
                }
            }
            void BeforeWriteNotification(TokenCacheNotificationArgs args)
            {
                // if you want to ensure that no concurrent write take place, use this notification to place a lock on the entry

            }
        
    }
}
