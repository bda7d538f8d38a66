/*
 * Implements the Google API IDataStore interface on top of the static in-memory list
 * SessionGsuite.Credentials, so stored values last only as long as the process. Each value is kept
 * as a JSON string under a key built from the requested type's full name and the caller's key, so
 * one key can hold separate entries for different types. Every read and write locks the shared
 * list. ClearAsync, DeleteAsync and StoreAsync do their work on a thread-pool task, while GetAsync
 * completes synchronously.
 */
using Google.Apis.Util.Store;
using MqUtilsNET;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GSuiteAPI
{
    /// <summary>
    /// This class stores the values of the Google.Apis.Auth.OAuth2 library as JSON text in the <see cref="SessionGsuite"/> class.  
    /// It implements the Google.Apis.Util.Store.IDataStore interface 
    /// that may be called from the Google.Apis.Auth.OAuth2 library instead of the built in "FileDataStore".
    /// </summary>
    public class EFDataStore : IDataStore
    {
        /// <summary>
        /// The shared list is created only when it is missing, so entries stored through an earlier
        /// instance stay visible to this one.
        /// </summary>
        public EFDataStore()
        {
            MqEventLog.LogInformation("EFDataStore.EFDataStore being created.");
            if (SessionGsuite.Credentials == null)
            { 
                SessionGsuite.Credentials = new List<Item>(); //Kept in memory, we're not storing it in a DB
            }
        }

        public async Task ClearAsync()
        {
            MqEventLog.LogInformation("ClearAsync: ");
            await Task.Run(() =>
            {
                lock (SessionGsuite.Credentials)
                {
                    SessionGsuite.Credentials.Clear();
                }
            });
        }

        public async Task DeleteAsync<T>(string key)
        {
            MqEventLog.LogInformation("DeleteAsync: " + key);
            // Because the method is async, this exception is carried by the returned task rather
            // than thrown at the call.
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Key MUST have a value");
            string generatedKey = GenerateStoredKey(key, typeof(T));
            await Task.Run(() =>
            {
                lock (SessionGsuite.Credentials)
                {
                    // With no match, FirstOrDefault yields null and Remove finds nothing, so
                    // deleting an absent key leaves the list unchanged.
                    var item = SessionGsuite.Credentials.Where(y => y.Key == generatedKey).FirstOrDefault();
                    SessionGsuite.Credentials.Remove(item);
                }
            });
        }

        /// <summary>
        /// This method is not async: the lookup runs on the caller's thread and the result is
        /// wrapped in an already completed task, so a null or empty key throws directly from the
        /// call.
        /// </summary>
        public Task<T> GetAsync<T>(string key)
        {
            T obj;
            try
            {
                MqEventLog.LogInformation("EFDataStore.GetAsync: " + key);

                if (string.IsNullOrEmpty(key))
                    throw new ArgumentException("Key MUST have a value");

                string generatedKey = GenerateStoredKey(key, typeof(T));
                MqEventLog.LogInformation("EFDataStore.GetAsync, from stored key generated Key: " + generatedKey);

                Item item;
                lock (SessionGsuite.Credentials)
                {
                    item = SessionGsuite.Credentials.Where(x => x.Key == generatedKey).FirstOrDefault();
                }
                // A missing entry yields default(T), which is null for reference types, rather
                // than an error.
                if (item != null)
                {
                    MqEventLog.LogInformation("EFDataStore.GetAsync, from credentials generated Key: " + item.Key);
                    // Deserialize the data
                    obj = item != null ? JsonConvert.DeserializeObject<T>(item.Value) : default(T);
                }
                else
                {
                    //No value found
                    obj = default(T);
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("Error GetAsync: " + ex.Message);
                throw;
            }

            return Task.FromResult<T>(obj);
        }

        public async Task StoreAsync<T>(string key, T value)
        {
            await Task.Run(() =>
            {
                try
                {
                    MqEventLog.LogInformation("EFDataStore.StoreAsync, key: " + key);
                    // Key building and serialization happen before the lock is taken, so the lock
                    // covers only the list update.
                    string generatedKey = GenerateStoredKey(key, typeof(T));
                    var objStr = JsonConvert.SerializeObject(value);
                    
                    MqEventLog.LogInformation("EFDataStore.StoreAsync, storing value in key: " + generatedKey);
                    lock (SessionGsuite.Credentials)
                    {
                        // StoreAsync adds a key only when none exists, so keys stay unique and
                        // SingleOrDefault finds at most one match.
                        Item item = SessionGsuite.Credentials.SingleOrDefault(x => x.Key == generatedKey);
                        if (item == null)
                        {
                            SessionGsuite.Credentials.Add(new Item { Key = generatedKey, Value = objStr });
                        }
                        else
                        {
                            item.Value = objStr;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MqEventLog.LogError("StoreAsync:" + ex.Message);
                    MqEventLog.LogError("StoreAsync:" + ex.InnerException?.Message);
                    // Rethrowing inside Task.Run faults the returned task, so the caller sees the
                    // exception when it awaits.
                    throw ex;
                }
            });
        }

        /// <summary>
        /// Creates a unique stored key based on the key and the class type.
        /// </summary>
        /// <param name="key">The object key.</param>
        /// <param name="t">The type to store or retrieve.</param>
        private string GenerateStoredKey(string key, Type t)
        {
            // For example, key "abc" with type System.String gives "System.String-abc".
            return string.Format("{0}-{1}", t.FullName, key);
        }
    }
}
