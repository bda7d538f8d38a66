/*
 * Widget control deriving from WidgetUserControl, with an empty load handler here.
 */
using System;
using MqDashBoard;

namespace DashEndpoint.WidgetComponents
{
    public partial class WidgetQuickLinks : WidgetUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
