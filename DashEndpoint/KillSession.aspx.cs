/*
 * Ends the user's session on every load by calling MqCenSession.CloseSession directly.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using MqCenCore;

namespace DashEndpoint
{
    public partial class KillSession : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            MqCenSession sess = new MqCenSession();
            sess.CloseSession();

        }
    }
}
