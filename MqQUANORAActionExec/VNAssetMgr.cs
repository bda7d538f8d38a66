/*
 * Creates asset request actions and fulfils them across the Resources (assets) and Assignments
 * (actions) projects. GenerateRequestAction reads the request asset and its asset type. It builds
 * a record string of field/value pairs, joined with the Constants delimiters and with each value
 * encoded by VNString.PropStringEncode. That string sets the approvers, the priority and the
 * starting status, and is added to the actions project. Fulfill and HandlePendingRequests allocate
 * an asset to the request's owner, then call UpdateRequestActionFullfillment. That method logs a
 * fulfillment row and updates the action's fulfilled count, closing the action once the count
 * reaches the number requested. The number already fulfilled is the count of fulfillment-table
 * rows for the action's ID.
 */
using MqUtilsNET;
using MqCenCore;
using VNDBUtils;
using System;
using System.Linq;
using MqCenX20;
using System.Data;
using MqDBTools404;


namespace MqQUANORAActionExec
{
    public partial class VNAssetMgr : IVNAssetMgr
    {
        /// <summary>
        /// Allocates iAllocatedAssetID against request action iRequestActionID. Returns true only
        /// when AllocateToPerson succeeded. The result of the later action update does not change
        /// the return value. sMsg ends empty on the normal path and holds a warning or an exception
        /// message otherwise.
        /// </summary>
        public bool Fulfill(int iAllocatedAssetID, int iRequestActionID, MqCenX20.IMqCenApp cenApp, ref string sMsg)
        {
            try
            {
                // Cleared first so that the check after the main branch can tell a warning apart
                // from a plain run.
                sMsg = "";
                Boolean bFulfill = false;
                bool bResourceAlreadyOpen = false;
                bool bActionAlreadyOpen = false;

                MqCenCore.MqCensusSessionCore cenSess = new MqCenCore.MqCensusSessionCore(cenApp);

                // Kept as an object because OpenProject takes the project ID by ref as an object.
                // It is reopened at the end so the app is left on the project it had on entry.
                object iCurrProjId = cenApp.CurrentProject.ProjectID; //cache for reopening later on

                MqCenCore.VNProject prResources = cenSess.Projects.Get(MqCenCore.VNProject.ProjTemplate.tmplStdResources); //open Resources (Assets) project
                MqCenCore.VNProject prAssignments = cenSess.Projects.Get(MqCenCore.VNProject.ProjTemplate.tmplStdAssignments); //open Assignments (Actions) project
                VNDBUtils.VNDataStore dsActions = prAssignments.DataStore(VNDBUtils.VNDataStore.DataStoreType.vnPrimaryData);

                // The action stores the ID of the request asset record. That record in Resources
                // holds the requested count and the owner that this method needs.
                int iAssetID = MqUtilsNET.MqCenUtils.IfNullL(GetValueOfField(prAssignments.MqProject, iRequestActionID, Constants.FLD_ACTIONS_ASSET_REQUEST_ID));
                int iNumRequested = MqUtilsNET.MqCenUtils.IfNullL(GetValueOfField(prResources.MqProject, iAssetID, Constants.FLD_ASSETS_NUM_REQUESTED));
                // Counts the rows already in the fulfillment table for this action. The result is
                // 0 both when there are none and when the query throws.
                int iNumFulfilled = GetNumFulfilled(iRequestActionID, dsActions);

                // Example: 3 requested and 2 already fulfilled passes, and the update below writes
                // 3, which closes the action. With 3 already fulfilled, no copy or allocation is
                // tried and the warning message is set.
                if (iNumFulfilled < iNumRequested)
                {
                    // The request details must be on the allocated asset before it is allocated,
                    // so the copy comes first and a failed copy stops the whole fulfilment.
                    if (CopyTo(iAssetID, iAllocatedAssetID, prResources.MqProject)) //copy the request data from the request asset to the allocated asset
                    {
                        //assign this new asset to the person
                        int iPersonID = MqUtilsNET.MqCenUtils.IfNullL(GetValueOfField(prResources.MqProject, iAssetID, Constants.FLD_OWNER));
                        // With no owner (0 after IfNullL), bFulfill stays false and the action is
                        // not updated. No message is set in this case, so nothing is logged as a
                        // warning.
                        if (iPersonID > 0)
                        {
                            bFulfill = ((new AssetAllocator()).AllocateToPerson(iPersonID, iAllocatedAssetID, prResources.MqProject, cenApp));
                        }
                        // The fulfillment record and count are only written after a successful
                        // allocation. A non-positive action ID skips the update.
                        if (bFulfill && iRequestActionID > 0)
                        {
                            // Passes the new total, so the fulfillment row and the
                            // Number_Fulfilled field move forward together by one.
                            UpdateRequestActionFullfillment(iRequestActionID, iNumFulfilled + 1, iNumRequested, iAllocatedAssetID, prAssignments, prResources);
                        }
                    }
                    else
                    {
                        sMsg = "Unable to copy the requested asset details to the asset.";
                    }
                }
                else
                {
                    sMsg = "The requested number of assets have already been fulfilled.";
                }

                // Only the copy-failure and already-fulfilled paths reach the warning log.
                if (sMsg != "")
                {
                    MqEventLog.LogWarning("VNAssetMgr.Fulfill: " + sMsg);
                }

                //restore the project status
                if (!bResourceAlreadyOpen)
                {
                    // Closes by the configured project IDs in Constants, not through the VNProject
                    // objects opened above.
                    CloseProject(Constants.RESOURCE_PROJECT_ID, cenApp);
                }

                if (!bActionAlreadyOpen)
                {
                    CloseProject(Constants.ACTIONS_PROJECT_ID, cenApp);
                }

                bool bServerFiles = false;
                // Reopening the cached project has to come after both closes, so the app ends on
                // the caller's project. bServerFiles is passed by ref as false.
                cenApp.OpenProject(ref iCurrProjId, ref bServerFiles); //switch back to current project after manipulating backend projects

                return bFulfill;
            }
            catch (Exception ex)
            {
                // Any exception becomes a false return, and its message is handed back through
                // sMsg.
                MqEventLog.LogError(ex);
                sMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds and adds a new request action for the request asset iAssetID of type iAssetType.
        /// It returns the record ID from Record.Add. It returns 0 when either mapped part comes
        /// back empty or when anything throws.
        /// </summary>
        public int GenerateRequestAction(int iAssetType, int iAssetID, CMqDataStore dsAssetsDat, CMqProject oActionsProj, assetRequestType iRequestType)
        {
            try
            {
                MqUtilsNET.MqEventLog.LogInformation("GenerateRequestAction for " + iAssetID, MqUtilsNET.MqEventLog.EventLogLevel.Debugging);

                // Wraps the raw assets data store so the helper methods can run SQL through
                // ExecuteQuery.
                VNDBUtils.VNDataStore vnDSAssetsDat = new VNDBUtils.VNDataStore(dsAssetsDat);
                // Picks the standard actions store from the actions project's stores. It is passed
                // below as the store used to look up the requester's groups.
                VNDBUtils.VNDataStore vnDSActions = new VNDBUtils.VNDataStore(MqUtilsNET.MqCenUtils.GetDataStore(oActionsProj.GetAllDataStores(), cenDataStoreType.cenStdActions));
                int iRequestedFor = 0;
                // Must run before the asset-type mapping, because it fills iRequestedFor by ref.
                // The approval-group exemption check uses that value.
                string sAssetRec = GetMappedAssetRequestActionVals(iAssetID, vnDSAssetsDat, ref iRequestedFor);
                string sAssetTypeRec = GetMappedAssetTypeRequestActionVals(iAssetType, vnDSAssetsDat, vnDSActions, iRequestedFor, oActionsProj, iRequestType, iAssetID);

                MqUtilsNET.MqEventLog.LogInformation("sAssetRec=" + sAssetRec, MqUtilsNET.MqEventLog.EventLogLevel.Debugging);
                MqUtilsNET.MqEventLog.LogInformation("sAssetTypeRec=" + sAssetTypeRec, MqUtilsNET.MqEventLog.EventLogLevel.Debugging);

                // The asset part is empty when the request has neither a submitter nor an owner,
                // so such a request creates no action. The type part is empty when the type row is
                // missing or its mapping throws.
                if (sAssetTypeRec != "" && sAssetRec != "")
                {
                    // The fixed fields are listed first. Both mapped parts start with the field
                    // delimiter, so they can be appended with no separator. Free-text values are
                    // encoded with PropStringEncode, while numeric values are added raw.
                    string sRecord =
                        "" + Constants.FLD_ACTIONS_ASSET_REQUEST_ID + Constants.REC_MGR_FLD_VAL_DELIM + iAssetID +
                        Constants.REC_MGR_FLD_DELIM + "Requested_Asset_Type" + Constants.REC_MGR_FLD_VAL_DELIM + iAssetType +
                        Constants.REC_MGR_FLD_DELIM + "nUsageType" + Constants.REC_MGR_FLD_VAL_DELIM + "1" +
                        Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_ACTION_TYPE + Constants.REC_MGR_FLD_VAL_DELIM + (int)VNAction.Types.alloc +
                        Constants.REC_MGR_FLD_DELIM + Constants.FLD_ASSETS_NAME + Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode("New Asset Request") +
                        Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_EVENT_TYPE + Constants.REC_MGR_FLD_VAL_DELIM + (int)actionEventType.request +
                        Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_ACTION_STARTED + Constants.REC_MGR_FLD_VAL_DELIM + "1" +
                        Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_APPROVAL_QUESTION + Constants.REC_MGR_FLD_VAL_DELIM +
                        VNString.PropStringEncode("Do you approve this request?") +
                         sAssetTypeRec + sAssetRec;
                    MqUtilsNET.MqEventLog.LogInformation("Create Request Action with: " + sRecord, MqUtilsNET.MqEventLog.EventLogLevel.Debugging);

                    bool bRefreshProj = true;
                    // Passing true for the refresh flag asks the project to refresh after the add.
                    // The returned record ID becomes this method's result.
                    return oActionsProj.Record.Add(ref sRecord, ref bRefreshProj);
                }
                return 0;
            }
            catch(Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Reads one asset type row and returns a delimiter-prefixed string. It holds the owner,
        /// the level 1 to 3 approvers, priority, name, minimum approvers, and an nSubstateID for
        /// the starting status. Each level's approvers are left out when the requester belongs to
        /// one of that level's exemption groups. Returns an empty string when no row matches or on
        /// error.
        /// </summary>
        private string GetMappedAssetTypeRequestActionVals(int iAssetType, VNDBUtils.VNDataStore vnDSAssetsDat,
            VNDBUtils.VNDataStore vnDSUsers, int iRequestedForID, MqCenX20.CMqProject oActionsProj, assetRequestType iRequestType, int iRequestedAsset)
        {
            try
            {
                // The SQL is built by concatenation, with the integer type ID as the only variable
                // part. Allocation_Rule is selected so the row can be loaded into an AssetType
                // further down.
                string sSql = "SELECT [" + MqCenCore.AssetType.FLD_ID + "], [" +
                    Constants.FLD_ASSETS_REQ_ACT_OWNER + "], [" +
                    Constants.FLD_ASSETS_REQ_ACT_LVL_1_APPR + "], [" +
                    Constants.FLD_ASSETS_REQ_ACT_LVL_2_APPR + "], [" +
                    Constants.FLD_ASSETS_REQ_ACT_LVL_3_APPR + "], [" +
                    Constants.FLD_ASSETS_NO_APPR_GRPS_LVL_1 + "], [" +
                    Constants.FLD_ASSETS_NO_APPR_GRPS_LVL_2 + "], [" +
                    Constants.FLD_ASSETS_NO_APPR_GRPS_LVL_3 + "], [" +
                    Constants.FLD_ASSETS_REQ_PRIORITY + "], [" +
                    Constants.FLD_ASSETS_NAME + "], [" +
                    "Approval_Needed_For]" +
                    ", [Allocation_Rule]" +
                    ", [" + Constants.FLD_ASSETS_MIN_APPROVERS_REQ + "]" +
                    ", [Abbreviation]" +
                    " FROM [tblDts] WHERE [nID]=" + iAssetType;

                string sRec = "";
                int iStatusID = 0;
                // Starting value, used as the substate whenever level 1 is the first level
                // included.
                int iSubstateID = Constants.ACTION_STATUS_AWAITING_LVL_1;
                // Records whether any approver level was written. The first level written sets the
                // substate.
                bool bApprovalFound = false;

                using (System.Data.DataTable dsAssetType = vnDSAssetsDat.ExecuteQuery(sSql).Tables[0])
                {
                    if (dsAssetType.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = dsAssetType.Rows[0];
                        // Null or DBNull columns add no field to the record.
                        if (!IsNullValue(dr[Constants.FLD_ASSETS_REQ_ACT_OWNER]))
                        {
                            sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_REQ_OWNER +
                                Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(dr[Constants.FLD_ASSETS_REQ_ACT_OWNER].ToString());
                        }

                        if (!IsNullValue(dr[Constants.FLD_ASSETS_REQ_ACT_LVL_1_APPR]))
                        {
                            // A semicolon-separated list of group names whose members skip this
                            // level's approval. A null column gives an empty list, which means
                            // approval is required.
                            string sGroups = IfNull(dr[Constants.FLD_ASSETS_NO_APPR_GRPS_LVL_1]);
                            // Example: requester 42 is in a group listed for level 1, so the level
                            // 1 approvers are left out. If level 2 is then included, the substate
                            // becomes awaiting level 2.
                            if (!ApprovalNotRequired(iRequestedForID, sGroups, vnDSUsers))
                            {
                                sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_REQ_LVL_1_APPR +
                                    Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(
                                        ResolveMCMacros(dr[Constants.FLD_ASSETS_REQ_ACT_LVL_1_APPR].ToString(),
                                        oActionsProj,
                                        iRequestedAsset)
                                        );

                                // Because this check comes first and the flag then blocks later
                                // changes, the lowest included level always decides the substate.
                                if (!bApprovalFound)
                                {
                                    iSubstateID = Constants.ACTION_STATUS_AWAITING_LVL_1;
                                    bApprovalFound = true;
                                }
                            }
                        }

                        if (!IsNullValue(dr[Constants.FLD_ASSETS_REQ_ACT_LVL_2_APPR]))
                        {
                            string sGroups = IfNull(dr[Constants.FLD_ASSETS_NO_APPR_GRPS_LVL_2]);
                            if (!ApprovalNotRequired(iRequestedForID, sGroups, vnDSUsers))
                            {
                                sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_REQ_LVL_2_APPR +
                                    Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(
                                        ResolveMCMacros(dr[Constants.FLD_ASSETS_REQ_ACT_LVL_2_APPR].ToString(),
                                        oActionsProj,
                                        iRequestedAsset)
                                        );

                                if (!bApprovalFound)
                                {
                                    iSubstateID = Constants.ACTION_STATUS_AWAITING_LVL_2;
                                    bApprovalFound = true;
                                }
                            }
                        }

                        if (!IsNullValue(dr[Constants.FLD_ASSETS_REQ_ACT_LVL_3_APPR]))
                        {
                            string sGroups = IfNull(dr[Constants.FLD_ASSETS_NO_APPR_GRPS_LVL_3]);
                            if (!ApprovalNotRequired(iRequestedForID, sGroups, vnDSUsers))
                            {
                                sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_REQ_LVL_3_APPR +
                                    Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(
                                        ResolveMCMacros(dr[Constants.FLD_ASSETS_REQ_ACT_LVL_3_APPR].ToString(),
                                        oActionsProj,
                                        iRequestedAsset)
                                        );

                                if (!bApprovalFound)
                                {
                                    iSubstateID = Constants.ACTION_STATUS_AWAITING_LVL_3;
                                    bApprovalFound = true;
                                }
                            }
                        }

                        if (!IsNullValue(dr[Constants.FLD_ASSETS_REQ_PRIORITY]))
                        {
                            sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_REQ_PRIORITY +
                                Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(dr[Constants.FLD_ASSETS_REQ_PRIORITY].ToString());
                        }

                        if (!IsNullValue(dr[Constants.FLD_ASSETS_NAME]))
                        {
                            sRec += Constants.REC_MGR_FLD_DELIM + VNAction.DtsFields.Summary.Name +
                                Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode("Request New Asset: " + dr[Constants.FLD_ASSETS_NAME]);
                        }

                        // No level was included, so the action skips approval and goes straight to
                        // the awaitingAutomation status.
                        if (!bApprovalFound) //no approvers, go straight to allocation step
                        {
                            iSubstateID = (int)VNAction.ActionStatuses.awaitingAutomation;
                        }

                        //If the approvals go back through unnecessarily then it may be due to approval groups being specified when they need not be.
                        AssetType at = new AssetType();
                        // The row is loaded into an AssetType only to read its
                        // RequestAllocationRule.
                        at.Load(dsAssetType.Rows[0]);
                        // When Approval_Needed_For is null or the rule is none, iStatusID stays 0
                        // and the fallback below uses the approval substate.
                        if (!IsNullValue(dr["Approval_Needed_For"]) && at.RequestAllocationRule != AssetType.RequestAllocationRuleType.none)
                        {
                            // int.Parse throws on a non-numeric value. The catch below then
                            // returns an empty string, so GenerateRequestAction creates nothing
                            // and returns 0.
                            iStatusID = GetRequestActionStatus(iRequestType, int.Parse(dr["Approval_Needed_For"].ToString()), at.RequestAllocationRule, iSubstateID, bApprovalFound);
                        }
                        // A rule that mapped to no status (0) falls back to the substate worked
                        // out from the approvers.
                        if (iStatusID <= 0)
                        {
                            iStatusID = iSubstateID;
                        }

                        if (!IsNullValue(dr[Constants.FLD_ASSETS_MIN_APPROVERS_REQ]))
                        {
                            sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_MIN_VOTERS +
                                Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(dr[Constants.FLD_ASSETS_MIN_APPROVERS_REQ].ToString());
                        }

                        // iStatusID is written under the nSubstateID field name. This value is the
                        // status that HandlePendingRequests later branches on.
                        sRec += Constants.REC_MGR_FLD_DELIM + "nSubstateID" +
                            Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(iStatusID.ToString());
                    }
                }
                return sRec;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return "";
            }
        }

        /// <summary>
        /// Picks the action's starting status. The approval substate is kept only when approvers
        /// exist and the request kind falls within the asset type's approval scope. Otherwise the
        /// status comes from the allocation rule. Returns 0 when neither gives a status, and the
        /// caller then uses the default.
        /// </summary>
        private int GetRequestActionStatus(assetRequestType iRequestType, int iApprovalNeeded, AssetType.RequestAllocationRuleType requestAllocationRule, int iDefaultApprovalStatus, bool bHasApprovers)
        {
            try
            {
                int iStatus = 0;
                if (bHasApprovers)
                {
                    // A role request keeps the approval status only when the scope is role or all.
                    if (iRequestType == assetRequestType.role)
                    {
                        if (iApprovalNeeded == VNAction.DtsFields.ApprovalNeededFor.enmRole || iApprovalNeeded == VNAction.DtsFields.ApprovalNeededFor.enmAll) //all, role or asset
                        {
                            iStatus = iDefaultApprovalStatus;
                        }
                    }
                    // A plain request keeps the approval status only when the scope is asset or
                    // all.
                    if (iRequestType == assetRequestType.request)
                    {
                        if (iApprovalNeeded == VNAction.DtsFields.ApprovalNeededFor.enmAsset || iApprovalNeeded == VNAction.DtsFields.ApprovalNeededFor.enmAll) //all, role or asset
                        {
                            iStatus = iDefaultApprovalStatus;
                        }
                    }
                }
                // Example: a role request with scope asset and rule create skips the approval
                // status and gets awaitingAutomation, even though approvers were found. Any rule
                // not handled by the switch leaves 0.
                if (iStatus == 0) //need to determined status based on allocation rule.
                {
                    switch (requestAllocationRule)
                    {
                        case AssetType.RequestAllocationRuleType.allocate_or_create:
                            // HandlePendingRequests treats saveAsQuote as "allocate the next
                            // available stock asset".
                            iStatus = (int) VNAction.ActionStatuses.saveAsQuote; //needs manual intervention if no defined assets remain.
                            break;
                        case AssetType.RequestAllocationRuleType.allocate_or_request:
                            // HandlePendingRequests treats automationAwaitingManualService as
                            // "create a new asset with Prepare and allocate it".
                            iStatus = (int) VNAction.ActionStatuses.automationAwaitingManualService; //needs manual intervention if no defined assets remain.
                            break;
                        case AssetType.RequestAllocationRuleType.create:
                            iStatus = (int) VNAction.ActionStatuses.awaitingAutomation; //assets will be created there and then without any intervention
                            break;
                    }
                }

                return iStatus;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return 0;
            }
        }

        //returns a string with pairs of field:value of specific asset request information
        private string GetMappedAssetRequestActionVals(int iAssetID, VNDBUtils.VNDataStore vnDSAssetsDat, ref int iRequestedFor)
        {
            try
            {
                //what info is needed from the user-specified request?
                string sSql = "SELECT [" + Constants.FLD_SUBMITTER + "], [" +
                    Constants.FLD_OWNER + "], [Request_Required_By_Date], [Request_Required_By_Time]" +
                    " FROM [tblDts] WHERE [nID]=" + iAssetID;

                // Each pair added below starts with the field delimiter, matching how the caller
                // joins the parts.
                string sRec = "";
                System.Data.DataSet ds = vnDSAssetsDat.ExecuteQuery(sSql);
                // Reset up front so the caller gets 0 when there is no row or no owner.
                iRequestedFor = 0;

                using (System.Data.DataTable dsAssets = ds.Tables[0])
                {
                    if (dsAssets.Rows.Count > 0)
                    {
                        System.Data.DataRow dr = dsAssets.Rows[0];
                        if (!IsNullValue(dr[Constants.FLD_SUBMITTER]))
                        {
                            sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_SUBMITTER + Constants.REC_MGR_FLD_VAL_DELIM + 
                                VNString.PropStringEncode(dr[Constants.FLD_SUBMITTER].ToString());
                        }

                        if (!IsNullValue(dr[Constants.FLD_OWNER]))
                        {
                            // The owner ID is written twice: once as the requested owner and once
                            // as the action's employee ID.
                            iRequestedFor = MqUtilsNET.MqCenUtils.IfNullL(dr[Constants.FLD_OWNER]);
                            sRec += Constants.REC_MGR_FLD_DELIM + Constants.FLD_ACTIONS_REQUESTED_OWNER + Constants.REC_MGR_FLD_VAL_DELIM +
                                VNString.PropStringEncode(iRequestedFor.ToString()) +
                                Constants.REC_MGR_FLD_DELIM + VNAction.FLD_EMPLOYEE_ID + Constants.REC_MGR_FLD_VAL_DELIM +
                                VNString.PropStringEncode(iRequestedFor.ToString());
                        }

                        if (!IsNullValue(dr["Request_Required_By_Date"]) && !IsNullValue(dr["Request_Required_By_Time"]))
                        {
                            DateTime requestRequiredByDate = Convert.ToDateTime(dr["Request_Required_By_Date"]);
                            DateTime requestRequiredByTime = Convert.ToDateTime(dr["Request_Required_By_Time"]);
                        }
                        else
                        {
                            MqUtilsNET.MqEventLog.LogInformation("No Start Date/Time found for request:" + iAssetID, MqUtilsNET.MqEventLog.EventLogLevel.Debugging);
                        }
                    }
                }
                return sRec;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return "";
            }
        }

        //Add the record for this fulfillment to the database to keep track of how many assets have been fulfilled for a request
        private bool AddFulfillmentRec(int iActionID, int iAssetID, VNDataStore actionsDat)
        {
            try
            {
                string sSql = "SELECT * FROM [" + Constants.TBL_FULFILLMENT + "] WHERE [" + Constants.FLD_FULFILLMENT_ACTION_ID + "]=" 
                    + iActionID + " AND [" + Constants.FLD_FULFILLMENT_ASSET_ID + "]=" + iAssetID;

                using (DataTable dsRecCount = actionsDat.ExecuteQuery(sSql).Tables[0])
                {
                    // A pair of action and asset that is already recorded is not inserted again.
                    // The method returns true either way and returns false only on exception.
                    if (dsRecCount.Rows.Count == 0)
                    {
                        sSql = "INSERT INTO [" + Constants.TBL_FULFILLMENT + "] ([" + Constants.FLD_FULFILLMENT_ACTION_ID + "], [" + 
                            Constants.FLD_FULFILLMENT_ASSET_ID + "]) VALUES (" + iActionID + "," + iAssetID + ")";
                        actionsDat.ExecuteQuery(sSql);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Counts all fulfillment rows for the action ID. On a query error it logs the error and
        /// returns 0.
        /// </summary>
        private int GetNumFulfilled(int iActionID, VNDataStore vnDSActionsDat)
        {
            try
            {
                string sSql = "SELECT * FROM [" + Constants.TBL_FULFILLMENT + "] WHERE [" + Constants.FLD_FULFILLMENT_ACTION_ID + "]="
                    + iActionID;

                using (DataTable dsRecCount = vnDSActionsDat.ExecuteQuery(sSql).Tables[0])
                {
                    return dsRecCount.Rows.Count;
                }
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Records one fulfilment, then updates the action's Number_Fulfilled. When the count
        /// reaches the number requested, it also completes and closes the action and sets the
        /// request asset's sub-status to allocated. Returns true only when every step it attempts
        /// succeeds.
        /// </summary>
        private bool UpdateRequestActionFullfillment (int iRequestActionID, int iNumFulfilled, int iNumRequested, int iAllocatedAssetID, MqCenCore.VNProject actionsProject, MqCenCore.VNProject assetsProject)
        {
            try
            {
                bool bOk = false;
                VNDBUtils.VNDataStore dsActions = actionsProject.DataStore(VNDataStore.DataStoreType.vnPrimaryData);
                // If the fulfillment row cannot be written, the action is left unchanged and false
                // is returned.
                if (AddFulfillmentRec(iRequestActionID, iAllocatedAssetID, dsActions))
                {
                    string sRec = "Number_Fulfilled" + Constants.REC_MGR_FLD_VAL_DELIM + iNumFulfilled;
                    // Example: 2 of 3 writes only Number_Fulfilled=2. 3 of 3 also sets the
                    // completed substate and the closed state.
                    if (iNumFulfilled == iNumRequested) //all requested assets have been fulfilled, mark as completed
                    {
                        sRec += Constants.REC_MGR_FLD_DELIM + "nSubstateID" + Constants.REC_MGR_FLD_VAL_DELIM + Constants.ACTION_STATUS_COMPLETED +
                            Constants.REC_MGR_FLD_DELIM + "nStateID" + Constants.REC_MGR_FLD_VAL_DELIM + Constants.ACTION_STATE_CLOSED;
                    }
                    MqUtilsNET.MqEventLog.LogInformation("update action " + iRequestActionID + " with " + sRec, MqUtilsNET.MqEventLog.EventLogLevel.Debugging);
                    // A copy is passed because Update takes the record ID by ref.
                    int iActionRecID = iRequestActionID;
                    bool bFalse = false;
                    if (actionsProject.MqProject.Record.Update(ref sRec, ref iActionRecID, ref bFalse))
                    {
                        if (iNumFulfilled == iNumRequested) //all requested assets have been fulfilled, mark as completed
                        {
                            // The request asset ID is read again from the action record, which is
                            // how this method finds the asset to mark as allocated.
                            int iAssetID = MqCenUtils.IfNullL(GetValueOfField(actionsProject.MqProject, iRequestActionID, Constants.FLD_ACTIONS_ASSET_REQUEST_ID));
                            sRec = "Asset_Sub_Status" + Constants.REC_MGR_FLD_VAL_DELIM + (int)MqCenCore.Asset.StatusLifeCycle.statusAllocated;
                            MqEventLog.LogInformation("update asset " + iAssetID + " with " + sRec, MqEventLog.EventLogLevel.Debugging);
                            bFalse = false;
                            bOk = assetsProject.MqProject.Record.Update(ref sRec, ref iAssetID, ref bFalse);
                        }
                        else
                        {
                            // The count is below the target, so updating the action alone counts
                            // as success.
                            bOk = true;
                        }
                    }
                }
                return bOk;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }

        }

        /// <summary>
        /// True for a null reference or DBNull. An empty string counts as a value.
        /// </summary>
        private static bool IsNullValue(Object rowVal)
        {
            try
            {
                bool bError = false;
                if (rowVal == null)
                {
                    bError = true;
                }
                else if (rowVal is System.DBNull)
                {
                    bError = true;
                }

                return bError;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns an empty string on exception. Callers pass the result straight to IfNullL.
        /// </summary>
        private object GetValueOfField(MqCenX20.CMqProject objProject, int iRecID, string sFieldName)
        {
            try
            {
                return objProject.Record.GetValueOfField(iRecID, sFieldName);
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return "";
            }
        }

        /// <summary>
        /// Returns true when the employee belongs to any group named in sGroups. An employee ID of
        /// 0 or below, or an empty group list, always gives false, so approval stays required.
        /// </summary>
        private bool ApprovalNotRequired(int iEmployeeID, string sGroups, VNDBUtils.VNDataStore dsUsers)
        {
            try
            {
                bool bNotRequired = false;
                if (iEmployeeID > 0 && sGroups != "")
                {
                    //see if this user is in one of the groups in sGroups list.
                    //if so, set the approval as unnecessary

                    MqCenInt.IMqGroupMgr groupMgr = new MqCenX20.CMqGroupMgr();
                    groupMgr.Initialize(dsUsers.MQDataStore);
                    // GetGroups returns a plain object that is cast to an object array of the
                    // employee's groups.
                    object[] arrGrps = (object[])groupMgr.GetGroups(false, iEmployeeID);
                    // Example: "Managers;IT" splits into "Managers" and "IT". Spaces around the
                    // semicolons are kept as part of the names.
                    foreach (string sGrp in sGroups.Split(new char[] { ';' }))
                    {
                        // Contains compares with object equality, so a name matches only when it
                        // equals a returned string exactly, case included.
                        if (arrGrps.Contains(sGrp))
                        {
                            bNotRequired = true;
                            break;
                        }
                    }
                }
                return bNotRequired;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }



        /// <summary>
        /// Turns a column value into a string, giving an empty string for null or DBNull.
        /// </summary>
        public static string IfNull(object rowVal)
        {
            string sRet = string.Empty;
            try
            {
                if (!IsNullValue(rowVal))
                {
                    sRet = rowVal.ToString();
                }
                return sRet;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return sRet;
            }
        }

        /// <summary>
        /// Works through the pending request actions and allocates assets according to each
        /// action's status. A newly created asset goes to the automationAwaitingManualService
        /// actions, and the next stock asset goes to the saveAsQuote ones. Each success is recorded
        /// as 1 of 1, which closes the action.
        /// </summary>
        public bool HandlePendingRequests(MqCenCore.MqCensusSessionCore cenSess)
        {
            try
            {
                MqCensusWeb65.CMqAsset oAsset = new MqCensusWeb65.CMqAsset();
                bool bReturn = true;

                MqCenCore.VNProject prResources = cenSess.Projects.Get(MqCenCore.VNProject.ProjTemplate.tmplStdResources); //open Resources (Assets) project
                MqCenCore.VNProject prAssignments = cenSess.Projects.Get(MqCenCore.VNProject.ProjTemplate.tmplStdAssignments); //open Assignments (Actions) project
                VNDBUtils.VNDataStore dsActions = prAssignments.DataStore(VNDBUtils.VNDataStore.DataStoreType.vnPrimaryData);

                RequestActions actions = new RequestActions();

                // Only actions with a positive status are handled. The status chooses the branch
                // below.
                foreach (RequestAction act in actions.GetPendingFulfillment(dsActions).Where(act => act.Status > 0))
                {
                    // The asset helper is initialized again for each action, before Prepare might
                    // be called on it.
                    oAsset.Initialize(cenSess.CenSessionApp);
                    int iPersonID = act.EmployeeID;
                    // Called before the log and the branch below, so the status read there is the
                    // one after this call.
                    act.ChangeStatusIfWaiting(prResources);
                    MqUtilsNET.MqEventLog.LogInformation("VNAssetMgr.HandlePendingRequests Fulfilling Pending Requests for Allocation of Assets. Allocating to:" + iPersonID + 
                            "; AssetType=" + act.RequestedAssetTypeID +
                            "; Provisioning Status of Action="+ act.Status +
                            " for action #" + act.ID, MqUtilsNET.MqEventLog.EventLogLevel.Debugging);

                    // Actions with no employee or no requested asset type are logged and skipped.
                    if (iPersonID > 0 && act.RequestedAssetTypeID > 0)
                    {
                        AssetAllocator alloc = new AssetAllocator();
                        if (act.Status == (int)VNAction.ActionStatuses.automationAwaitingManualService) //create new assets and allocate
                        {
                            // Prepare is given the requested asset type. A positive return is the
                            // new asset's ID.
                            int iAssetID = oAsset.Prepare(act.RequestedAssetTypeID); //create new asset
                            if (iAssetID > 0)
                            {
                                //The first attempt to allocate the asset to the person was likely the NOK, or an attempt to retrieve the asset call once it was provisioned
                                //Now try this request against the NEW asset, copying details etc.
                                MqUtilsNET.MqEventLog.LogInformation("New asset was created ("+ iAssetID +"). Assigning to " + iPersonID +
                            "; AssetType=" + act.RequestedAssetTypeID +
                            "; Provisioning Status of Action=" + act.Status +
                            " for action #" + act.ID, MqUtilsNET.MqEventLog.EventLogLevel.Debug);
                                if (alloc.AllocateToPerson(iPersonID, iAssetID, prResources.MqProject, cenSess.CenSessionApp))
                                {
                                    // Counted as 1 of 1, so the action is completed and closed and
                                    // the request asset is marked as allocated.
                                    UpdateRequestActionFullfillment(act.ID, 1, 1, iAssetID, prAssignments, prResources); //mark request as complete
                                }
                            }
                        }
                        else if(act.Status == (int)VNAction.ActionStatuses.saveAsQuote) //allocate, else create new asset and allocate
                        {
                            MqUtilsNET.MqEventLog.LogInformation("Allocating an existing asset of type "+ act.RequestedAssetTypeID+" to " + iPersonID +
                            "; Provisioning Status of Action=" + act.Status +
                            " for action #" + act.ID, MqUtilsNET.MqEventLog.EventLogLevel.Debug);
                            string sErrMsg = "";
                            // Returns the ID of the allocated stock asset, or a non-positive value
                            // when nothing was allocated.
                            int iAssetID = alloc.AllocateNextAvailableToPerson(iPersonID, act.RequestedAssetTypeID, prResources, cenSess, ref sErrMsg); //assign to next avaiable in stock first
                            if (iAssetID > 0)
                            {
                                MqUtilsNET.MqEventLog.LogInformation("Existing asset (" + iAssetID + " allocated to "+ iPersonID +" for action #" + act.ID);
                                // Same completion as the new-asset branch, using the stock asset's
                                // ID for the fulfillment row.
                                UpdateRequestActionFullfillment(act.ID, 1, 1, iAssetID, prAssignments, prResources); //mark request as complete
                            }
                        }
                    }
                }

                return bReturn;
            }
            catch (Exception ex)
            {
                MqUtilsNET.MqEventLog.LogError(ex);
                return false;
            }
        }


    }
}
