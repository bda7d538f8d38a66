/*
 * Sends a permanent redirect to the URL of the view given by ViewID, relative to the parent path,
 * adding the QueryID value as a qry parameter.
 */
using MqCenCore;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DashEndpoint
{
    public partial class viewredirect : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string viewId = Request.QueryString["ViewID"];
            string viewURL = GetViewURL(viewId);
            if (Request.QueryString["QueryID"] != null)
            {
                // The value is joined with "&", not "?".
                viewURL = viewURL + "&qry=" + Request.QueryString["QueryID"];
            }
            Response.RedirectPermanent("../" + viewURL);
        }

        private string GetViewURL(string ViewID)
        {
            MqCensusSessionCore sess = new MqCensusSessionCore();
            // An active session is attached before ViewID is checked, even for blank input.
            sess.UseActiveSession();

            MqViewsManager viewsManager = new MqViewsManager(sess);
            // A blank or zero ViewID gives an empty URL, so the redirect goes to "../" plus any
            // qry part.
            if (String.IsNullOrWhiteSpace(ViewID)) return "";
            int viewId = int.Parse(ViewID);
            if (viewId == 0) return "";
            return viewsManager.GetViewURL(viewId);
        }
    }
}
