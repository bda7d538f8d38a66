/*
 * Asset-manager helpers. CopyTo copies the submitter and required-by date and time from a request
 * asset to the asset that fulfils it. CloseProject closes the current project if its ID matches.
 * ResolveMCMacros fills field macros from the tblDts row of an asset in the resources data store.
 */
using System;
using System.Data;
using System.Linq;
using MqCenX20;
using MqDBTools404;
using MqUtilsNET;
using VNDBUtils;

namespace MqQUANORAActionExec
{
    public partial class VNAssetMgr
    {
        private static readonly string[] REQUEST_FIELDS = { Constants.FLD_SUBMITTER, "Request_Required_By_Date", "Request_Required_By_Time" };

        //copies the request data of the request asset to the asset that fulfils it
        private bool CopyTo(int iFromAssetID, int iToAssetID, CMqProject oAssetsProject)
        {
            try
            {
                // Builds "name<value delimiter>encoded value" pairs joined by the record-manager
                // delimiter. Fields whose value is null-like are left out, so they never overwrite
                // the target.
                string sRec = string.Join(Constants.REC_MGR_FLD_DELIM, REQUEST_FIELDS
                    .Select(f => new { Name = f, Value = oAssetsProject.Record.GetValueOfField(iFromAssetID, f) })
                    .Where(f => !IsNullValue(f.Value))
                    .Select(f => f.Name + Constants.REC_MGR_FLD_VAL_DELIM + VNString.PropStringEncode(f.Value.ToString())));
                bool bUrlDecode = true;
                // When every field was null-like, the string is empty, Update is skipped and the
                // copy counts as done.
                return sRec == "" || oAssetsProject.Record.Update(ref sRec, ref iToAssetID, ref bUrlDecode);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                // Any error is logged and reported as false.
                return false;
            }
        }

        private void CloseProject(int iProjectID, IMqCenApp cenApp)
        {
            CMqProject oCurrent = cenApp.CurrentProject;
            // Only closes the current project when its ID matches, so another open project is left
            // as it is.
            if (oCurrent != null && oCurrent.ProjectID == iProjectID)
            {
                oCurrent.CloseProject();
            }
        }

        //resolves the field macros of a text with the fields of the requested asset
        private string ResolveMCMacros(string sText, CMqProject oActionsProj, int iRequestedAssetID)
        {
            // Uses the actions project's data store of type RESOURCES, which holds the assets
            // table.
            VNDataStore dsAssets = new VNDataStore(MqCenUtils.GetDataStore(oActionsProj.GetAllDataStores(), (cenDataStoreType)VNDataStore.DataStoreType.RESOURCES));
            DataTable dtAsset = dsAssets.ExecuteQuery("SELECT * FROM [tblDts] WHERE [nID]=" + iRequestedAssetID).Tables[0];
            // A macro becomes "" when the asset row is missing or tblDts has no column of that
            // name. Otherwise it becomes the first row's value.
            return MqMacroHelper.ReplaceFieldMacros(sText, f => dtAsset.Rows.Count == 0 || !dtAsset.Columns.Contains(f) ? "" : IfNull(dtAsset.Rows[0][f]));
        }
    }
}
