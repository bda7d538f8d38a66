using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using VNDBUtils;
using MqCenCore;
using MqUtilsNET;
using ServiceCensusCore.Models;

namespace ServiceCensusCore.Controllers
{
    /// <summary>
    /// This class determines the server side URL for a request for a view
    /// and for an issue in that view. You can target a view directly by
    /// using the query string parameter View which has the format project/view, e.g.
    /// project1/view1, or by using the RESTful endpoint /project/view/id. You can also
    /// target a particlarly issue with id; which if not provided (less preferable)
    /// will be retrieved from the query string parameter named.
    /// Examples:
    /// http://<web server>/Connect/URLDispatcher?view=Project1/View1&id=2
    /// http://<web server>/Connect/URLDispatcher/Project1/View1/2
    /// At the end it redirects to the view page
    /// "http://<web server>/connect/logon.asp?UD=1" followed by any QS parameters
    /// (see below for the format).
    /// NOTE: VNDB 8.1 supports a 'pid' qs parameter for the project view, equivalent
    /// to project/view. This is not yet supported in Connect.
    /// The logon.asp has been modified to take the parameter UD=1 to indicate that the redirect has
    /// been to this URL.
    /// </summary>
    public class URLDispatcherController : Controller
    {
        // Follow any changes in Presentation_ManageViews.asp e.g. the QS parameter PARAM_WEB_VIEW = "web_view",

        /// <summary>
        /// Query string parameter used to determine the view specified. It is in the format
        /// project/view, example View=MyProject/MyView.
        /// </summary>
        private const string QS_VIEW = "View";
        /// <summary>
        /// Query string parameter for the issue id
        /// </summary>
        private const string QS_ID = "nId";

        /// <summary>
        /// Identifier of the view in the /project/view format
        /// </summary>
        private const char PROJ_VIEW_DELIM = '/';
        /// <summary>
        /// The zero based index to the item containing the project name in the /project/view/id
        /// RESTful endpoint
        /// </summary>
        private const int PROJECT_SEGMENT_ITEM_INDEX = 3;
        /// <summary>
        /// The zero based index to the item containing the view name in the /project/view/id
        /// RESTful endpoint
        /// </summary>
        private const int VIEW_SEGMENT_ITEM_INDEX = 4;
        /// <summary>
        /// The zero based index to the item containing the issue id in the /project/view/id
        /// RESTful endpoint
        /// </summary>
        private const int ISSUE_SEGMENT_ITEM_INDEX = 5;
        /// <summary>
        /// The base URL for if no session and/or view can be found for the project name/view
        /// </summary>
        private static string baseRedirURL = "/connect/logon.asp?UD=1";

        /// <summary>
        /// This is the entry point into this controller
        /// </summary>
        /// <returns>Redirect URL</returns>
        public RedirectResult Index()
        {
            return Redirect(GetRedirectURL());
        }

        /// <summary>
        /// The entry point for the logic for this controller
        /// </summary>
        /// <returns>Redirect URL</returns>
        private string GetRedirectURL()
        {
            // An empty URL at the end means no view session was found, and the logon.asp fallback
            // below is used.
            string strURL = "";
            string strQS = "";
            try
            {
                // Set the defaults

                strQS = GetQS(); // Just the base query string, i.e. without a project, view, token or nId
                // The project is "" when neither the View parameter nor a project segment is
                // present, so no token or session is tried.
                string projectName = GetProject();

                if (projectName != "")
                {
                    string strToken = Token.Get(Request);

                    if (strToken != "")
                    {
                        MqCensusSessionCore mqConSession = new MqCensusSessionCore();
                        VNLogonInfoFile serviceLogonInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
                        // The session is opened with the service's logon, not the caller's, and
                        // the token alone decides which view sessions are found.
                        if (mqConSession.OpenTrustedSession(serviceLogonInfo.User, serviceLogonInfo.CenSessionFile,
                           "<trusted-session-key>"))
                        {
                            string viewName = "";
                            // GetView fills viewName from the request even when it returns 0.
                            int viewID = GetView(mqConSession, ref viewName);
                            if (viewID > 0)
                            {
                                // set the query string to include the project/view pair
                                // and the token
                                strQS = GetQS(projectName, viewName, strToken, GetIssue().ToString());

                                ViewSessionMgr sessionManager = new ViewSessionMgr(mqConSession);

                                // A null list and an empty list are logged separately, and both
                                // end at the fallback URL.
                                List<ViewSession> sessions = sessionManager.Find(strToken);
                                if (sessions != null)
                                {
                                    if (sessions.Count > 0)
                                    {
                                        // Matches the project by exact, case-sensitive name and
                                        // the view by ID.
                                        ViewSession viewSession = sessions.Find(x => x.Project == projectName && x.View == viewID);
                                        ViewSessionDispatcher dispatcher = new ViewSessionDispatcher(mqConSession, System.Web.HttpContext.Current.Request);
                                        if (viewSession != null)
                                        {
                                            strURL = dispatcher.URL(viewSession, strQS);
                                        }
                                        else
                                        { // we'll create a new view session for that view
                                            // A new view session is derived from the token's first
                                            // session when none exists for this project and view.
                                            ViewSession newViewSession = sessionManager.Create(sessions[0]);
                                            if (newViewSession != null)
                                            {
                                                strURL = dispatcher.URL(newViewSession, strQS);
                                            }
                                            else
                                            {
                                                MqEventLog.LogWarning("URLDispatcher - Failed to create a new view for getting the URL");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MqEventLog.LogWarning("URLDispatcher - Sessions count = 0 for the received token", MqEventLog.EventLogLevel.LogLevelDetailedDebug);
                                    }
                                }
                                else
                                {
                                    MqEventLog.LogWarning("URLDispatcher - no sessions found for the received token", MqEventLog.EventLogLevel.LogLevelDetailedDebug);
                                }
                            }
                            else
                            {
                                MqEventLog.LogWarning("URLDispatcher - No view received", MqEventLog.EventLogLevel.LogLevelDetailedDebug);
                            }
                        }
                        else
                        {
                            MqEventLog.LogWarning("URLDispatcher - Unable to open the trusted session");
                        }
                    }
                    else
                    {
                        MqEventLog.LogWarning("URLDispatcher - No token received", MqEventLog.EventLogLevel.LogLevelDetailedDebug);
                    }
                }
                else
                {
                    MqEventLog.LogWarning("URLDispatcher - No project received", MqEventLog.EventLogLevel.LogLevelDetailedDebug);
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }

            // In the fallback, strQS holds the base query string or the enriched one, depending on
            // how far the steps above got.
            if (strURL == "")
            {
                strURL = baseRedirURL;
                if (strQS != "")
                {
                    // baseRedirURL already contains '?', so parameters follow with '&', e.g.
                    // "/connect/logon.asp?UD=1&View=P1/V1&t=abc&nId=2".
                    strURL += "&" + strQS;
                }
            }
            return strURL;
        }

        /// <summary>
        /// Get the project name from the view name in the view query parameter
        /// or from the RESTful endpoint
        /// </summary>
        /// <returns>Project name</returns>
        private string GetProject()
        {
            try
            {
                return GetProjectViewPart(true);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return "";
            }
        }

        /// <summary>
        /// Gets the ID of the view based on the view name and project
        /// </summary>
        /// <param name="cenSession">Census session</param>
        /// <param name="viewName">Name of the view</param>
        /// <returns>Id of the view if found, 0 if not (unexpected error)</returns>
        private int GetView(MqCensusSessionCore cenSession, ref string viewName)
        {
            try
            {
                int viewID = 0;
                viewName = GetProjectViewPart(false);
                if (viewName != "")
                {
                    // The project is read again with the same precedence rules, so it matches the
                    // one found by GetProject.
                    string projectName = GetProjectViewPart(true);
                    VNProject project = cenSession.Projects.Get(projectName);
                    // An unknown project leaves the view ID at 0.
                    if (project != null)
                    {
                        int projectID = project.ID;

                        SQLStatementBuilder stmtBuild = new SQLStatementBuilder();
                        stmtBuild.Select("nViewID", "tblWebViews");
                        stmtBuild.AddEqualCondition("nProjectID", projectID);
                        stmtBuild.AddEqualCondition("tViewName", viewName);
                        // When no row matches the project and name, the result is not above zero,
                        // and the caller treats it as not found.
                        viewID = MqCenUtils.IfNullL(cenSession.DataStore(VNDataStore.DataStoreType.DSOPen).ExecuteScalar(stmtBuild));
                    }
                }

                return viewID;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Gets the project or the view from the &View=PROJECT/VIEW query string parameter or
        /// from the RESTful endpoint. Note: the query string parameter takes precedence
        /// </summary>
        /// <param name="getProject">Indicates to return teh project (true) or view (false)</param>
        /// <returns>Project or view as indicated by getProject, "" if failed</returns>
        private string GetProjectViewPart(bool getProject)
        {
            try
            {
                string PART_NAME = "";
                string strView = MqCenUtils.IfNull(Request.QueryString.Get(URLDispatcherController.QS_VIEW));
                if (strView != "")
                { // The view was explicitely provided in the query string so use that and
                    // ignore any part of the actual pathinfo.
                    string[] parts = strView.Split(new[] { URLDispatcherController.PROJ_VIEW_DELIM });
                    // "P1" with no delimiter yields "" for both parts, and "P1/V1/x" uses only the
                    // first two parts.
                    if (parts.Length > 1)
                    {
                        if (getProject)
                        {
                            PART_NAME = parts[0];
                        }
                        else
                        {
                            PART_NAME = parts[1];
                        }
                    }
                }
                else
                {
                    if (getProject)
                    {
                        // Uri.Segments of "/Connect/URLDispatcher/Project1/View1/2" are "/",
                        // "Connect/", "URLDispatcher/", "Project1/", "View1/", "2", so indices 3,
                        // 4 and 5 give project, view and issue.
                        PART_NAME = GetRESTPathParamValue(Request.Url.Segments, PROJECT_SEGMENT_ITEM_INDEX);
                    }
                    else
                    {
                        PART_NAME = GetRESTPathParamValue(Request.Url.Segments, VIEW_SEGMENT_ITEM_INDEX);
                    }
                }
                // Only path segments are decoded, e.g. "My%20Project" becomes "My Project". Query
                // string values arrive already decoded.
                return strView != "" ? PART_NAME : System.Web.HttpUtility.UrlDecode(PART_NAME);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return "";
            }
        }

        /// <summary>
        /// Gets the issue ID from the query string parameter &nId=## or from the RESTful endpoint
        /// */Project/View/ID (NOTE: the query string parameter takes precedence)
        /// </summary>
        /// <returns>Issue ID, 0 if not found or failed</returns>
        private int GetIssue()
        {
            try
            {
                string strIssueID = "";
                // A non-empty nId query parameter wins over the path segment.
                strIssueID = MqCenUtils.IfNull(Request.QueryString.Get(URLDispatcherController.QS_ID));
                if (strIssueID == "")
                {
                    strIssueID = GetRESTPathParamValue(Request.Url.Segments, ISSUE_SEGMENT_ITEM_INDEX);
                }

                return MqCenUtils.IfNullL(strIssueID);
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return 0;
            }
        }

        /// <summary>
        /// Get the item at the zero based index in the specified array. If the index
        /// is outside the bounds of the array then it will return "".
        /// Removes any trailing /
        /// E.g. /Project/View/Issue/ will get issue without the trailing /
        /// </summary>
        /// <param name="urlSegments">Array of items, assumed to be URL segments</param>
        /// <param name="itemIndex">Zero based item index</param>
        /// <returns>Item at zero  based index, "" if outside the bounds of teh array</returns>
        private string GetRESTPathParamValue(string[] urlSegments, int itemIndex)
        {
            string strItemValue = "";
            try
            {
                // An index past the end, such as a URL with no issue segment, yields "".
                if (itemIndex < urlSegments.Length)
                {
                    strItemValue = urlSegments[itemIndex];
                    // Every segment except the last keeps its trailing '/', which is removed here.
                    strItemValue = strItemValue.TrimEnd(new[] { '/' });
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return strItemValue;
        }

        /// <summary>
        /// Build the query string for the redirect to the logon.asp page. Added parameters are;
        /// view in the format project/view, token -> t, id or nId for the issue ID
        /// </summary>
        /// <param name="projectName">Name of the project</param>
        /// <param name="viewName">Name of the view</param>
        /// <param name="token">Authentication token</param>
        /// <param name="id">Issue ID</param>
        /// <returns>Query string parameters</returns>
        private string GetQS(string projectName = "", string viewName = "", string token = "", string id = "")
        {
            try
            {
                string strQS = "";

                // Get the query string from the request, if any
                strQS = Request.QueryString.ToString();

                // Now add all optional parameters not already in the query string
                if (projectName != "" && viewName != "")
                {
                    // A View parameter already in the request is kept, not replaced, by
                    // AddToQueryString.
                    strQS = AddToQueryString(strQS, URLDispatcherController.QS_VIEW, projectName + PROJ_VIEW_DELIM + viewName);
                }

                if (token != "")
                {
                    // The token is passed to logon.asp under the name "t".
                    strQS = AddToQueryString(strQS, "t", token);
                }

                if (id != "")
                {
                    strQS = AddToQueryString(strQS, URLDispatcherController.QS_ID, id);

                }

                return strQS;
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                return "";
            }
        }

        /// <summary>
        /// Adds the Parameter=ParameterValue to a query string if it is not already present,
        /// escaping the parameter value.
        /// </summary>
        /// <param name="qs">Query string to add to</param>
        /// <param name="param">Parameter name</param>
        /// <param name="paramVal">Parameter value</param>
        /// <returns>Query string with the parameter added</returns>
        private string AddToQueryString(string qs, string param, string paramVal)
        {
            // The parameter counts as present when the string has "&name=" or "?name=", or starts
            // with "name=". A longer name ending in the same letters is not matched.
            try
            {
                // check if already in the string, i.e. &c= or ?c= (as in index.asp?c=1) or starts with c=1 (1st character)
                if (qs.IndexOf("&" + param + "=") < 0 && qs.IndexOf("?" + param + "=") < 0 && !qs.StartsWith(param + "="))
                { // Not already in the string
                    // For an empty string this adds a leading '&', which the TrimStart after the
                    // if removes, so "" plus t=abc gives "t=abc".
                    if (!qs.EndsWith("&"))
                    {
                        qs += "&";
                    }
                    // EscapeDataString turns '/' into "%2F", and restoring it keeps project/view
                    // readable, e.g. "My Project/V1" gives "My%20Project/V1".
                    qs = qs + param + "=" + System.Uri.EscapeDataString(paramVal).Replace("%2F", "/");
                }
                // Don't start with '&'
                qs = qs.TrimStart(new char[] { '&' });
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
            }
            return qs;
        }

    }
}
