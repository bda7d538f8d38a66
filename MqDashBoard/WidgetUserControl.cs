/*
 * Gives dashboard widgets a base user control that carries string settings such as title and query
 * IDs, and closes MqCensus connections when the control unloads.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using MqCenCore;

namespace MqDashBoard
{
    public class WidgetUserControl : System.Web.UI.UserControl
    {
        public String WidgetTitle { set; get; }
        public String WidgetSubTitle { set; get; }
        /// <summary>
        /// IDs are held as strings, so callers must parse them before numeric use.
        /// </summary>
        public String WidgetID { set; get; }
        public String WidgetQueryID { set; get; }
        public String WidgetSecondaryQueryID { set; get; }
        public String WidgetFieldID { set; get; }
        public String WidgetViewID { set; get; }

        //After all the controls are unloaded, close all the previously opened connections on MqCensus database
        override protected void OnUnload(EventArgs e)
        {
            // Running the base unload first lets the control's own unload handlers finish before
            // the connections close.
            base.OnUnload(e);
            MqCensusSessionCore MqCensusCore = new MqCensusSessionCore();
            MqCensusCore.CloseAllConnections();
        }
    }
}
