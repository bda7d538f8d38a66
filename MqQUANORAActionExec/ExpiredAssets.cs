/*
 * Finds assets whose expiry date has passed and whose sub-status is set to the automate value, and
 * starts deprovisioning actions for each one. TriggerActions takes the assets and actions projects
 * from the session and asks GetExpiredIDs for matching asset IDs. It then passes each ID to
 * VNActionMgr.TriggerExecuteByAsset with the deprovisioning event.
 */
using System;
using System.Data;
using System.Runtime.InteropServices;
using VNDBUtils;
using MqCenCore;
using MqUtilsNET;
using System.Data.Common;


namespace MqQUANORAActionExec
{
    [ComVisible((false))]
    [ClassInterface(ClassInterfaceType.None)]
    public class ExpiredAssets
    {
        public void TriggerActions(MqCensusSessionCore cenSession)
        {
            VNActionMgr actionMgr = new VNActionMgr();
            VNProject resourceProject = cenSession.Projects.Get(VNProject.ProjTemplate.Assets);
            VNProject actionsProject = cenSession.Projects.Get(VNProject.ProjTemplate.Actions);

            DataSet dsExpiredAssets = GetExpiredIDs(resourceProject);
            // GetExpiredIDs returns null when the expiry field is missing or the query fails, and
            // this method then does nothing.
            if (dsExpiredAssets != null && dsExpiredAssets.Tables.Count > 0)
            {
                foreach (DataRow assetRow in dsExpiredAssets.Tables[0].Rows)
                {
                    // The result of TriggerExecuteByAsset is ignored, so a failure for one asset
                    // does not stop the loop over the rest.
                    actionMgr.TriggerExecuteByAsset(resourceProject.DataStore(VNDataStore.DataStoreType.Projects).MQDataStore, actionsProject.DataStore(VNDataStore.DataStoreType.Projects).MQDataStore, MqCenUtils.IfNullL(assetRow[Asset.FLD_ID]), actionEventType.deprovisioning, cenSession.CenSessionApp);
                }
            }
        }

        private DataSet GetExpiredIDs(VNProject projAssets)
        {
            try
            {
                DataSet ds = null;
                VNDataStore ds_assets_dat = projAssets.DataStore(VNDataStore.DataStoreType.Projects);

                // The expiry column is found by its display name. If no field has that name, ds
                // stays null and no query runs.
                Field expiryDate = projAssets.Fields.GetField("Asset Will Expire On");

                if (null != expiryDate)
                {
                    // The current time is formatted and passed through FormatValue with the
                    // store's provider type before it is embedded. Rows whose expiry is equal to
                    // or earlier than now qualify.
                    string query = "SELECT [" + Asset.FLD_ID + "] FROM [" + Asset.TBL_DTS + "] WHERE [" + expiryDate.Name + "] <=" + MqCenUtils.FormatValue(DateTime.Now.ToString(CenUtilsNETConstants.DATETIME_OUTPUT_FORMAT), 109, ds_assets_dat.ProviderType, false) + " AND [Asset_Sub_status] = " + (int)Asset.ExpirySubStatus.Automate;

                    ds = ds_assets_dat.ExecuteQuery(query);
                }

                return ds;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(MqException.Wrap(ex));
                return null;
            }
        }
    }
}
