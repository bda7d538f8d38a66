using System;
using System.Web;
using System.Web.Mvc;
using MqCenCore;
using MqUtilsNET;

namespace ServiceCensusCore.Controllers
{
    /// <summary>
    /// Controller that returns a valid authentication token. It is used to
    /// get a token prior to destablishing a census session, usually in a logoff, and closing
    /// the session so that the authentication credentials are deleted.
    /// </summary>
    public class TokenCreatorController : Controller
    {
        /// <summary>
        /// Returns the authentication token
        /// </summary>
        /// <returns></returns>
        public string Index()
        {
            // The token is worked out from the current request, and MVC writes the returned string
            // as the plain response body.
            return Token.Get(Request);
        }
    }
}
