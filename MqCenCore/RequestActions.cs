/*
 * Finds the asset request actions of the Actions project that are awaiting automation, awaiting
 * manual service or saved as a quote, and wraps each row as a RequestAction bound to the same data
 * store. ChangeStatusIfWaiting moves an action that is awaiting automation on. It looks up the
 * allocation rule of the requested asset type in the assets project and writes the new sub-state
 * back to the action's record.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// The asset request actions of the Actions project that wait for their assets.
    /// </summary>
    public class RequestActions
    {
        public IEnumerable<RequestAction> GetPendingFulfillment(VNDataStore actionsDB)
        {
            // ToList runs the query at once, so the result is a snapshot that later status changes
            // do not alter.
            return actionsDB.ExecuteQuery("SELECT [nID], [" + VNAction.FLD_EMPLOYEE_ID + "], [Requested_Asset_Type], [nSubstateID] FROM [tblDts] WHERE [" + VNAction.FLD_TYPE + "]=" +
                (int)VNAction.Types.alloc + " AND [nSubstateID] IN (" + (int)VNAction.ActionStatuses.awaitingAutomation + ", " +
                (int)VNAction.ActionStatuses.automationAwaitingManualService + ", " + (int)VNAction.ActionStatuses.saveAsQuote + ")")
                .Tables[0].Rows.Cast<DataRow>().Select(r => new RequestAction(actionsDB, r)).ToList();
        }
    }

    public class RequestAction
    {
        private readonly VNDataStore _actionsDB;

        internal RequestAction(VNDataStore actionsDB, DataRow row)
        {
            _actionsDB = actionsDB;
            ID = MqCenUtils.IfNullL(row["nID"]);
            EmployeeID = MqCenUtils.IfNullL(row[VNAction.FLD_EMPLOYEE_ID]);
            RequestedAssetTypeID = MqCenUtils.IfNullL(row["Requested_Asset_Type"]);
            Status = MqCenUtils.IfNullL(row["nSubstateID"]);
        }

        public int ID { get; private set; }
        public int EmployeeID { get; private set; }
        public int RequestedAssetTypeID { get; private set; }
        public int Status { get; private set; }

        /// <summary>
        /// A request waiting for automation goes on by its asset type's allocation rule: a new asset, or one from stock.
        /// </summary>
        public void ChangeStatusIfWaiting(VNProject assetsProject)
        {
            // Only actions awaiting automation change; the other two fetched states are left as
            // they are.
            if (Status != (int)VNAction.ActionStatuses.awaitingAutomation)
            {
                return;
            }
            AssetType assetType = new AssetType();
            DataTable type = assetsProject.DataStore(VNDataStore.DataStoreType.vnPrimaryData).ExecuteQuery("SELECT [" + AssetType.FLD_ALLOCATION_RULE + "] FROM [" + Asset.TBL_DTS +
                "] WHERE [" + AssetType.FLD_ID + "]=" + RequestedAssetTypeID).Tables[0];
            // With no asset type row, the rule stays at its default of none and the action goes to
            // saveAsQuote.
            if (type.Rows.Count > 0)
            {
                assetType.Load(type.Rows[0]);
            }
            // Only the create rule leads to awaiting manual service; none, allocate_or_create and
            // allocate_or_request all lead to saveAsQuote. Status is set before the UPDATE, so the
            // object matches the record.
            Status = (int)(assetType.RequestAllocationRule == AssetType.RequestAllocationRuleType.create ? VNAction.ActionStatuses.automationAwaitingManualService : VNAction.ActionStatuses.saveAsQuote);
            _actionsDB.ExecuteNonQuery("UPDATE [tblDts] SET [nSubstateID]=" + Status + " WHERE [nID]=" + ID);
        }
    }
}
