/*
 * Wraps a CMqDataStore and runs SQL against it over OLE DB, opening a fresh connection from the
 * store's connection string for each call and closing it in finally. The query methods differ on
 * failure: ExecuteScalar logs and returns null, ExecuteNonQuery logs and rethrows a wrapped
 * exception, and ExecuteQuery returns whatever DataSet it has. Load maps result rows onto
 * IDataLoadable objects. VNDataStoreCollection builds one wrapper per store and finds stores by
 * ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ADODB;
using MqDBTools404;
using MqUtilsNET;
using OleDb = SqlServer.OleDb;

namespace VNDBUtils
{
    public class VNDataStore
    {
        #region managed object(s)

        /// <summary>
        /// Every query, name and ID below reads from this store. It is set once by the constructor
        /// and never replaced.
        /// </summary>
        private CMqDataStore m_oMQDataStore = null;

        public CMqDataStore MQDataStore
        {
            get
            {
                return m_oMQDataStore;
            }
        }
        #endregion

        #region constructors
        public VNDataStore(CMqDataStore oMQDataStore)
            {
            m_oMQDataStore = oMQDataStore;
        }
        #endregion

        #region public functions


        /// <summary>
        /// Several members share a value with another member. For example, Shared_CoreTables and
        /// DSOPen equal cenSystemDB, and Projects equals cenDat, so turning such a value back into
        /// a name may give either alias.
        /// </summary>
        public enum DataStoreType
        {
            cenClientDB = 1,  
            cenAdmin = 2,      
            cenLibrary = 4,  
            cenLicenses = 8,  
            cenUsers = 16,       
            cenDat = 32,       
            cenDef = 64,       
            cenUsr = 128,      
            cenWeb = 256,        
            cenSystemDB = 512,
            cenAssetsDat = 2048,
            cenDiscAppsDat = 2049,
            anyOrVAM = 2050,
            cenInstallationsDat = 2051,
            cenLicensesDat = 16385,
            cenPurchasesDat = 8194,
            cenSecuredDB = 65536,
            cenAuth = 131072,
            Shared_CoreTables = cenSystemDB,
            DSOPen = cenSystemDB,
            ProjectCollection = 1024,
            LICENSE = cenLicenses,
            USERS = cenUsers,
            vnPrimaryData = cenDat,
            Projects = cenDat,
            RESOURCES = 4096,
            ACTIONS = 8192,
            dstImportDB = 32768,
            dstOidDB = 262144,
        };


        /// <summary>
        /// The builder is turned into text with ToString and run by the string overload. The other
        /// SQLStatementBuilder overloads below work the same way.
        /// </summary>
        public object ExecuteScalar(SQLStatementBuilder sql)
        {
            return ExecuteScalar(sql.ToString());
        }

        /// <summary>
        /// Returns null when the query fails, so callers cannot tell an error apart from a null
        /// first cell or an empty result.
        /// </summary>
        public object ExecuteScalar(string SQLQuery)
        {
            var oConn = new OleDb.OleDbConnection(m_oMQDataStore.ConnectionString());
            object oScalar = null;
            try
            {
                oConn.Open();
                MqEventLog.LogInformation("VNDataStore.ExecuteScalar, executing query: [" + SQLQuery + "] on " + m_oMQDataStore.DataStoreName
                    , MqEventLog.EventLogLevel.Diagnostic);
                var oCmd = new OleDb.OleDbCommand(SQLQuery, oConn);
                // OleDbCommand.ExecuteScalar returns the first column of the first row and ignores
                // the rest.
                oScalar = oCmd.ExecuteScalar();
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("VNDataStore.ExecuteScalar, Error executing query: [" + SQLQuery + "] on " + m_oMQDataStore.DataStoreName);
                MqEventLog.LogError(ex);
            }
            finally {
                // The finally block runs on success and on failure alike, so the connection is
                // closed and disposed before the method returns.
                oConn.Close();
                oConn.Dispose();
            }
            return (oScalar);
        }

        public int ExecuteNonQuery(SQLStatementBuilder sql)
        {
            return ExecuteNonQuery(sql.ToString());
        }

        /// <summary>
        /// Returns the affected-row count from OleDbCommand.ExecuteNonQuery. Unlike ExecuteScalar,
        /// it does not swallow errors.
        /// </summary>
        public int ExecuteNonQuery(string SQLQuery)
        {
            var oConn = new OleDb.OleDbConnection(m_oMQDataStore.ConnectionString());
            int iResult = 0;
            try
            {
                oConn.Open();
                MqEventLog.LogInformation("VNDataStore.ExecuteNonQuery, executing query: [" + SQLQuery + "] on " + m_oMQDataStore.DataStoreName
                    , MqEventLog.EventLogLevel.Diagnostic);
                var oCmd = new OleDb.OleDbCommand(SQLQuery, oConn);
                iResult = oCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                MqEventLog.LogError("VNDataStore.ExecuteNonQuery, Error executing query: [" + SQLQuery + "] on " + m_oMQDataStore.DataStoreName);
                // LogError returns the exception it logs, which lets the wrapped error be thrown
                // in a single statement.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
            finally {
                oConn.Close();
                oConn.Dispose();
            }
            return (iResult);
        }

        public DataSet ExecuteQuery(SQLStatementBuilder sql)
        {
            return ExecuteQuery(sql.ToString());
        }

        public DataSet ExecuteQuery(string SQLQuery)
        {
            // Errors are logged by default; passing false to the overload below suppresses that
            // logging.
            return ExecuteQuery(SQLQuery, true);
        }

        /// <summary>
        /// Errors are caught, not thrown, so the DataSet is returned as it stands. After a failed
        /// open it has no tables, and callers that read Tables[0], as Execute_GetIDs and Load do,
        /// then throw.
        /// </summary>
        public DataSet ExecuteQuery(string SQLQuery, bool logErrors)
        {
            var oConn = new OleDb.OleDbConnection(m_oMQDataStore.ConnectionString());
            var dataAdapter = new OleDb.OleDbDataAdapter(SQLQuery, oConn);
            var oDataSet = new DataSet();
            try 
	        {	
                oConn.Open();
                dataAdapter.Fill(oDataSet);
	        }
	        catch (Exception ex)
	        {
                if (logErrors)
                {
                    MqEventLog.LogError("VNDataStore, Error executing query: [" + SQLQuery + "] on " + m_oMQDataStore.DataStoreName);
                    MqEventLog.LogError(ex);
                }
	        }
            finally 
	        {	        
                oConn.Close();
                oConn.Dispose();
	        }   
            oConn.Close();
            return (oDataSet);
        }

        /// <summary>
        /// Passes sValDelimiter as ToCSV's row delimiter and "" as its column delimiter. The cells
        /// of each row therefore run together, and every row, including the last, ends with
        /// sValDelimiter. For example, a one-column result of 1 and 2 with "," gives each
        /// QuoteValue'd value followed by a comma.
        /// </summary>
        public string ExecuteScalarList(string sSQL, string sValDelimiter, string sValWrapChar)
        {
            var oFields = ExecuteQuery(sSQL);
                        
            return VNDataSet.ToCSV(oFields.Tables[0], false
                                                ,sValDelimiter
                                                ,""
                                                ,sValWrapChar);
        }

        public int[] Execute_GetIDs(SQLStatement sql)
        {
            return Execute_GetIDs(sql.GetSQL());
        }

        public int[] Execute_GetIDs(SQLStatementBuilder sql)
        {
            return Execute_GetIDs(sql.ToString());
        }

        /// <summary>
        /// Returns null rather than an empty array when no rows come back. It reads only the first
        /// column of each row, through IfNullL.
        /// </summary>
        private int[] Execute_GetIDs(string sql)
        {
            var set = ExecuteQuery(sql);
            int[] ids = null;
            if (set.Tables[0].Rows.Count > 0)
            {
                ids = new int[set.Tables[0].Rows.Count];
                int iCounter = 0;
                foreach (DataRow row in set.Tables[0].Rows)
                {
                    ids[iCounter] = MqCenUtils.IfNullL(row[0]);
                    iCounter++;
                }
            }
            return ids;
        }
        /// <summary>
        /// The SQLServer type
        /// 
        /// SQLServer Native =251677696,
        /// SQL Anywhere     =14745600
        /// </summary>
        public int ProviderType
        {
            get
            {
                return (int)m_oMQDataStore.GeneralProviderType;
            }
        }

        /// <summary>
        /// The DataStoreType (returned enum)
        /// </summary>
        public int ID
         { 
            get
            {
                return (int)m_oMQDataStore.DataStoreType;
            }
        }

        /// <summary>
        /// The Database name
        /// </summary>
        public string DatabaseName 
        { 
            get
            {
                return m_oMQDataStore.DataStoreName;
            }
        }

        public ADODB.Connection GetADOConnection()
        {
            var oParentConn = cenDSConnectionReturnEnum.cenDSEnsureOpenConnection;            
            return m_oMQDataStore.GetConnection(ref oParentConn);
        }
        #endregion

        #region Core data access refactoring


        /// <summary>
        /// A null sql makes this a no-op. Each row creates a new T, calls Load with the row and
        /// appends the item, so the list keeps whatever it held before. A failure is logged and
        /// rethrown wrapped, and any items added before the failure stay in the list.
        /// </summary>
        public void Load<T>(SQLStatementBuilder sql, List<T> list) where T : IDataLoadable, new()
        {
            try
            {
                if (sql != null)
                {
                    MqEventLog.LogInformation("VNDataStore.Load, loading items of type " + typeof(T).ToString() + " into a list using sql: " + sql.ToString(), MqEventLog.EventLogLevel.Diagnostic);

                    using (var rows = this.ExecuteQuery(sql))
                    {
                        if (rows.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow row in rows.Tables[0].Rows)
                            {
                                var item = Activator.CreateInstance<T>();
                                item.Load(row);
                                list.Add(item);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }
        /// <summary>
        /// Loads only the first row into an existing object and returns true only when such a row
        /// exists. A null sql or a null object returns false, and any extra rows are ignored.
        /// </summary>
        public bool Load<T>(SQLStatementBuilder sql, T objectToLoad) where T : IDataLoadable
        {
            var returnBool = false;
            try
            {
                if (sql != null && objectToLoad != null)
                {
                    using (var rows = this.ExecuteQuery(sql))
                    {
                        if (rows.Tables[0].Rows.Count > 0)
                        {
                            var row = rows.Tables[0].Rows[0];
                            objectToLoad.Load(row);
                            returnBool = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }

            return returnBool;
        }

        public DBTable GetTable(string tableName)
        {
            return new DBTable(this, tableName);
        }

        #endregion
    }

    public class VNDataStoreCollection : IEnumerable
    {
        private List<VNDataStore> _dataStores;

        /// <summary>
        /// Keys() and ItemsArray() are walked in step by the counter i, so the two arrays must list
        /// stores in the same order. The key value itself is unused, because each wrapper reports
        /// its ID from its own store. An exception is logged as a warning and leaves the stores
        /// added so far.
        /// </summary>
        public VNDataStoreCollection(CMqDataStoreCollection mqDataStores)
        {
            try
            {
                _dataStores = new List<VNDataStore>();

                var i = 0;
                Array arrayOfDataStoreObj = mqDataStores.ItemsArray();
                Array arrayOfDataStoreEnum = mqDataStores.Keys();
                foreach (int datastoreEnum in arrayOfDataStoreEnum)
                {
                    var mqObj = (CMqDataStore)arrayOfDataStoreObj.GetValue(i);
                    var vnObj = new VNDataStore(mqObj);
                    _dataStores.Add(vnObj);
                    i++;
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogWarning(ex);
            }
        }

        public VNDataStore Get(int dataStoreID)
        {
            // The first store with a matching ID is returned, so a duplicate ID hides any later
            // store. When none match, null is returned and a warning is logged.
            var foundStore = _dataStores.FirstOrDefault(x => x.ID == dataStoreID);
            if (foundStore == null)
            {
                MqEventLog.LogWarning("VNDataStoreCollection.Get, No datastore found for id:" + dataStoreID);
            }
            return foundStore;
        }

        /// <summary>
        /// Enumerates the live list as plain objects, so callers must cast each item to
        /// VNDataStore.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return _dataStores.GetEnumerator();
        }

        public int Count
        {
            get { return _dataStores.Count; }
        }
    }

}
