/*
 * COM-visible entry point that starts the actions tied to one asset for a given event type. It
 * passes the request to MqQUANORAActionExec.AddActionsToBeExecutedByResource with no previous
 * action.
 */
using MqCenCore;
using MqCenX20;
using MqDBTools404;
using MqUtilsNET;
using System;
using System.Runtime.InteropServices;
using ADODB;

namespace MqQUANORAActionExec
{
    [ComVisible((true))]
    public class VNActionMgr
    {
        [ComVisible((true))]
        public bool TriggerExecuteByAsset(CMqDataStore dsAssetsDat, CMqDataStore dsActionsDat, int iAssetID, actionEventType iEventType, IMqCenApp oCenApp)
        {
            try
            {
                MqEventLog.LogInformation("TriggerExecuteByAsset " + iAssetID + " " + iEventType);
                MqQUANORAActionExec quanoraObjects = new MqQUANORAActionExec();
                quanoraObjects.AddActionsToBeExecutedByResource(dsAssetsDat, dsActionsDat, iAssetID, Constants.PREV_ACTION_NONE, iEventType, oCenApp);
                // True means only that the call did not throw; any exception is logged and
                // reported as false.
                return true;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return false;
            }
        }
    }
}
