/*
 * Reads and writes DataRow values for fields identified by GID or by numeric ID. A GID is resolved
 * to a Field through the FieldCollection, and the field's ID is mapped to a row column name by
 * GetRowColumnName; that column is then read or written. Each method logs exceptions and returns
 * null or false instead of throwing.
 */
using System;
using System.Data;
using MqSQL10;
using MqUtilsNET;

namespace VNDBUtils
{
    public partial class VNDtsDataReader 
    {
        FieldCollection m_oFlds = null;
        CMqSQLFieldCol m_oSQLFlds = null;

        public VNDtsDataReader(FieldCollection oFlds, CMqSQLFieldCol oSQLFlds)
        {
            m_oFlds = oFlds;
            m_oSQLFlds = oSQLFlds;
        }

        /// <summary>
        /// Returns null for an unknown GID, a field with no column name, or any error. A column
        /// holding a database null yields DBNull.Value, not null.
        /// </summary>
        public object GetItem(String sFieldGID, DataRow oRow)
        { 
            try
            {
                Object oReturn = null;
                Field oField = m_oFlds.GetField(sFieldGID);
                if (oField != null)
                { 
                    oReturn = GetItem(oField.ID, oRow); 
                }
                return oReturn;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }

        public object GetItem(Int32 iFldID, DataRow oRow)
        { 
            try 
            {
                Object oReturn = null;
                String sName = null;
                sName = GetRowColumnName(iFldID);
                if (sName != null)
                { 
                    oReturn = oRow[sName];
                }
                return oReturn;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return null;
            }
        }

        public bool SetItem(String sFieldGID, DataRow oRow, object value)
        { 
            try
            {
                Boolean bReturn = false;
                Field oField = m_oFlds.GetField(sFieldGID);
                if (oField != null)
                { 
                    String sName = GetRowColumnName(oField.ID);
                    if (sName != null)
                    { 
                        // DataRow throws on a value its column cannot hold, and SetItem then logs
                        // the error and returns false. A true result therefore means the value was
                        // stored.
                        oRow[sName] = value;
                        bReturn = true;
                    }
                }
                return bReturn;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }
    }
}
