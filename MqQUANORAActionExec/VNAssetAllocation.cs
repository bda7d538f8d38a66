/*
 * Recomputes stock figures for an asset and writes them back to its record. SetAllocatedTotals
 * calls GetTotals, which gathers three inputs. The purchase quantity and cost come from purchase
 * records linked in tblAssetPurch. The allocated quantity is summed over non-retired records that
 * point at the asset. The maximum quantity is read from the asset itself. From these GetTotals
 * derives current stock, average unit cost and the amount to order. Helper methods log and rethrow
 * errors. GetTotals and SetAllocatedTotals turn any failure into a false result, and no record is
 * updated.
 */
using System;
using ADODB;
using MqCenCore;
using MqCenInt;
using MqCenX20;
using MqDBTools404;
using MqUtilsNET;
using VNDBUtils;

namespace MqQUANORAActionExec
{
    public class VNAssetAllocation : IVNAssetAllocation
    {																																							
        /// <summary>
        /// Returns false without touching the database when the asset ID is zero or negative, or
        /// when GetTotals fails. Otherwise it returns the result of the record update.
        /// </summary>
        public Boolean SetAllocatedTotals(int lngAssetID, CMqProject objAssetProject)
        {
            try
            {
                int lngTotalAllocated = 0;
                int lngCurrentStock = 0;
                int lngTotalPurchased = 0;
                string strCostTotal = "";
                string strAvgUnitCost = "";
                int lngAmountToOrder = 0;
                Boolean booResult = false;
                if (lngAssetID > 0)
                {
                    if (GetTotals(ref lngCurrentStock, ref lngTotalAllocated,
                                  ref lngTotalPurchased, ref strCostTotal, ref strAvgUnitCost,
                                  ref lngAmountToOrder, lngAssetID, objAssetProject))
                    {
                        string strFieldValues = "";
                        int lngItemID = 0;
                        Boolean booUrlDecode = false;
                        // Builds semicolon-separated Name=Value pairs, for example
                        // Current_Quantity=7;Total_Allocated=3;Total_Purchased=10;... . The cost
                        // fields are already formatted strings, and the average is empty when
                        // nothing was purchased.
                        strFieldValues = "Current_Quantity=" + lngCurrentStock +
                                          ";Total_Allocated=" + lngTotalAllocated +
                                          ";Total_Purchased=" + lngTotalPurchased +
                                          ";Total_Costs_Over_Time=" + strCostTotal +
                                          ";Average_Total_Cost_Per_Unit=" + strAvgUnitCost +
                                          ";Amount_to_Order=" + lngAmountToOrder;
                        lngItemID = lngAssetID;
                        booResult = objAssetProject.Record.Update(ref strFieldValues, ref lngItemID, ref booUrlDecode, false);
                    }
                }
                return booResult;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        private Boolean GetTotals(ref int lngCurrentStock, ref int lngTotalAllocated, ref int lngTotalPurchased,
                                  ref String strCostTotal, ref String strAvgUnitCost, ref int lngAmountToOrder, 
                                  int lngAssetID, CMqProject objAssetProject)
        {
            try
            {
                Double dblCostTotal = 0;
                int lngMaxQty = 0;
                // Every output is reset first, so the values do not depend on what the caller
                // passed in.
                lngTotalPurchased = 0;
                lngCurrentStock = 0;
                lngTotalAllocated = 0;
                strCostTotal = "";
                strAvgUnitCost = "";
                lngAmountToOrder = 0;
                lngTotalPurchased = GetTotalPurchased(ref dblCostTotal, lngAssetID, objAssetProject);
                lngTotalAllocated = GetTotalAllocated(lngAssetID, objAssetProject);
                GetValuesFromAsset(ref lngMaxQty, lngAssetID, objAssetProject);
                // Guards the division. With 0 purchased, strAvgUnitCost stays "" and that empty
                // value is what gets written to the record.
                if (lngTotalPurchased > 0) 
                    strAvgUnitCost = IfNullC(IfNullDbl(dblCostTotal / lngTotalPurchased));
                strCostTotal = IfNullC(dblCostTotal);
                // Worked example: 10 purchased and 3 allocated gives 7 in stock. A maximum of 12
                // then gives 5 to order, while a maximum of 5 gives -2, which is clamped to 0
                // below.
                lngCurrentStock = lngTotalPurchased - lngTotalAllocated;
                lngAmountToOrder = lngMaxQty - lngCurrentStock;
                if (lngAmountToOrder < 0)
                    lngAmountToOrder = 0;
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }

        private int GetTotalPurchased(ref Double dblCostTotal, int lngAssetID, CMqProject objAssetProject)
        {
            try
            {
                int lngTotalPurchased = 0;
                dblCostTotal = 0;
                string strIDs = GetRelPurchases(lngAssetID, objAssetProject);
                // With no linked purchases, no query is built and both the quantity and the cost
                // total stay 0.
                if (strIDs != "")
                {
                    string strSql = "SELECT [Quantity], [Line_Item_Total] FROM [tblDts] " +
                                    "WHERE [nID] IN (" + strIDs + ")";

                    cenDSConnectionReturnEnum eReturn;
                    eReturn = cenDSConnectionReturnEnum.cenDSConnectionReturnNull;
                    Recordset rstTemp = new Recordset();
                    // Purchase lines are read from the Active data store. Allocations and purchase
                    // links are read from the Draft store.
                    rstTemp.Open(strSql, MqCenUtils.GetDataStore(objAssetProject.GetAllDataStores(),
                                           cenDataStoreType.cenDataStoreTypeActive).GetConnection(ref eReturn), 
                                           CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdText);
                    while (!(rstTemp.EOF))
                    {
                        lngTotalPurchased = lngTotalPurchased + MqCenUtils.IfNullL(rstTemp.Fields["Quantity"]);
                        // A null line total adds 0 to the cost total.
                        dblCostTotal = dblCostTotal + IfNullDbl(rstTemp.Fields["Line_Item_Total"].Value);
                        rstTemp.MoveNext();
                    }
                    MqCenUtils.CloseRecordsetADO(rstTemp);
                }
                return lngTotalPurchased;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(ex);
            }
        }

        private int GetTotalAllocated(int lngAssetID, CMqProject objAssetProject, string strAdditionalWhere = "")
        {
            try
            {
                int lngTotalAllocated = 0;
                // Counts quantities of records whose Related_Bulk_Asset is this asset, skipping
                // those whose sub-status is ALM_Retired.
                string strSql = "SELECT [Quantity] FROM [tblDts] " +
                                "WHERE ([Related_Bulk_Asset]=" + lngAssetID +
                                " AND [Asset_Sub_Status]<>" + 
                                ((int)Asset.StatusLifeCycle.ALM_Retired).ToString("d") + ")";
                // An optional extra condition is ANDed in its own parentheses, so OR clauses
                // inside it cannot widen the base filter.
                if (strAdditionalWhere != "")
                    strSql = strSql + " AND (" + strAdditionalWhere + ")";

                cenDSConnectionReturnEnum eReturn;
                eReturn = cenDSConnectionReturnEnum.cenDSConnectionReturnNull;
                Recordset rstTemp = new Recordset();
                rstTemp.Open(strSql, MqCenUtils.GetDataStore(objAssetProject.GetAllDataStores(),
                                  cenDataStoreType.cenDataStoreTypeDraft).GetConnection(ref eReturn),
                                  CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockOptimistic, (int)CommandTypeEnum.adCmdText);
                while (!(rstTemp.EOF))
                {
                    lngTotalAllocated = lngTotalAllocated + MqCenUtils.IfNullL(rstTemp.Fields["Quantity"]);
                    rstTemp.MoveNext();
                }
                MqCenUtils.CloseRecordsetADO(rstTemp);
                return lngTotalAllocated;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(ex);
            }
        }

        private String GetRelPurchases(int lngAssetID, CMqProject objAssetProject)
        {
            try
            {
                string strIDs = "";
                String strSql = "SELECT [nRelID] FROM [tblAssetPurch] WHERE [nID]=" + lngAssetID;
                cenDSConnectionReturnEnum eReturn;
                eReturn = cenDSConnectionReturnEnum.cenDSConnectionReturnNull;
                object objRAffected = null;
                Recordset rstTemp = MqCenUtils.GetDataStore(objAssetProject.GetAllDataStores(),
                                    cenDataStoreType.cenDataStoreTypeDraft).GetConnection(ref eReturn).Execute(strSql,
                                    out objRAffected, -1);
                if (!(rstTemp.EOF))
                {
                    // With an empty column delimiter and a comma row delimiter, rows 12 and 15
                    // come back as "12,15,".
                    strIDs = rstTemp.GetString(StringFormatEnum.adClipString, -1, "", ",", "");
                }
                MqCenUtils.CloseRecordsetADO(rstTemp);
                // Strips the trailing comma, so "12,15," becomes "12,15", which is valid inside
                // the IN (...) list.
                strIDs = strIDs.TrimEnd(",".ToCharArray());
                return strIDs;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(ex);
            }
        }

        private String IfNullC (object varField)
        {
            try
            {
                if ((varField != null) && (varField != System.DBNull.Value))
                {
                    // N2 gives two decimals with group separators from the current culture, for
                    // example 1234.5 becomes "1,234.50" under en-US.
                    return string.Format("{0:N2}", varField);
                }
                return "0.00";
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return "0.00";
            }
        }

        private Double IfNullDbl (object varField)
        {
            try
            {
                if ((varField != null) && (varField != DBNull.Value))
                {
                    // Values that cannot be converted throw, are caught below, and are treated as
                    // 0.
                    return Convert.ToDouble(varField);
                }
                return 0;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return 0;
            }
        }

        private Boolean GetValuesFromAsset(ref int lngMaxQty, int lngAssetID, CMqProject objAssetProj)
        {
            try
            {
                IMqERecordsMgr objMqERecords = (IMqERecordsMgr)objAssetProj.Record;

                // The asset project's record manager reads Maximum_Quantity, the stock ceiling
                // used to compute the amount to order.
                lngMaxQty = MqCenUtils.IfNullL(objMqERecords.GetValueOfField(lngAssetID, "Maximum_Quantity"));

                return true;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(ex);
            }
        }
    } 
}
