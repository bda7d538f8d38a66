/*
 * WidgetUserControl subclass whose load handler is empty; no page-level logic.
 */
using System;
using MqDashBoard;

namespace DashEndpoint.WidgetComponents
{
    public partial class WidgetPie : WidgetUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
