/*
 * Stores the web client's view sessions as rows of the view-session table in the shared core
 * store. ViewSessionMgr lists the rows of a token and copies one session into a new row.
 * ViewSessionDispatcher builds the view page address, which carries a session's ID as the VS
 * parameter. Errors in the manager are wrapped, logged and thrown again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using MqUtilsNET;
using VNDBUtils;

namespace MqCenCore
{
    /// <summary>
    /// A view session of the web client: a window of a signed-in user (known by the user's token) showing a view of a
    /// project. Rows of tblViewSessions in the system database.
    /// </summary>
    public class ViewSession
    {
        /// <summary>
        /// The row's nID, which the view page receives as its VS parameter.
        /// </summary>
        public int ID { get; set; }

        public string Token { get; set; }

        public string UserName { get; set; }

        public string Project { get; set; }

        public int View { get; set; }
    }

    public class ViewSessionMgr
    {
        private const string TBL_VIEW_SESSIONS = "tblViewSessions";

        private readonly MqCensusSessionCore _session;

        public ViewSessionMgr(MqCensusSessionCore session)
        {
            _session = session;
        }

        private VNDataStore SystemDataStore
        {
            // Fetched from the session on each use.
            get { return _session.DataStore(VNDataStore.DataStoreType.Shared_CoreTables); }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////

        #region Sessions

        /// <summary>
        /// The view sessions of a token.
        /// </summary>
        public List<ViewSession> Find(string token)
        {
            try
            {
                SQLStatementBuilder sql = new SQLStatementBuilder();
                sql.SelectAll(TBL_VIEW_SESSIONS);
                sql.AddEqualCondition("tToken", token);
                // Each matching row becomes a ViewSession, with columns read through the IfNull
                // helpers; a token with no rows gives an empty list.
                return SystemDataStore.ExecuteQuery(sql).Tables[0].Rows.Cast<DataRow>().Select(r => new ViewSession
                {
                    ID = MqCenUtils.IfNullL(r["nID"]),
                    Token = MqCenUtils.IfNull(r["tToken"]),
                    UserName = MqCenUtils.IfNull(r["tUserName"]),
                    Project = MqCenUtils.IfNull(r["tProject"]),
                    View = MqCenUtils.IfNullL(r["nViewID"])
                }).ToList();
            }
            catch (Exception ex)
            {
                // LogError records the wrapped exception and returns it, and that returned
                // exception is what gets thrown.
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        /// <summary>
        /// A new view session of the same user and token as the given one.
        /// </summary>
        public ViewSession Create(ViewSession from)
        {
            try
            {
                ViewSession created = new ViewSession
                {
                    ID = MqCenUtils.IfNullL(SystemDataStore.ExecuteScalar("SELECT MAX([nID]) FROM [" + TBL_VIEW_SESSIONS + "]")) + 1,
                    Token = from.Token,
                    UserName = from.UserName,
                    Project = from.Project,
                    View = from.View
                };
                // Text values are quoted with SurroundSingleQuote, while ID and View are written
                // as bare numbers.
                SystemDataStore.ExecuteNonQuery("INSERT INTO [" + TBL_VIEW_SESSIONS + "] ([nID], [tToken], [tUserName], [tProject], [nViewID]) VALUES (" + created.ID + ", " +
                    VNString.SurroundSingleQuote(created.Token) + ", " + VNString.SurroundSingleQuote(created.UserName) + ", " + VNString.SurroundSingleQuote(created.Project) + ", " + created.View + ")");
                // Returns the object built before the insert; the row is not read back.
                return created;
            }
            catch (Exception ex)
            {
                throw MqEventLog.LogError(MqException.Wrap(ex));
            }
        }

        #endregion
    }

    /// <summary>
    /// The address of the web client's view page for a view session.
    /// </summary>
    public class ViewSessionDispatcher
    {
        private const string VIEW_PAGE = "view.asp";

        private readonly HttpRequest _request;

        public ViewSessionDispatcher(MqCensusSessionCore session, HttpRequest request)
        {
            _request = request;
        }

        public string URL(ViewSession viewSession, string qs)
        {
            // For example, ApplicationPath "/census/", ID 7 and qs "mode=1" give
            // "/census/view.asp?VS=7&mode=1". A root path "/" trims to "", giving
            // "/view.asp?VS=7". An empty qs adds nothing, but a null qs does not equal "" and so
            // adds a bare "&".
            return _request.ApplicationPath.TrimEnd('/') + "/" + VIEW_PAGE + "?VS=" + viewSession.ID + (qs == "" ? "" : "&" + qs);
        }
    }
}
