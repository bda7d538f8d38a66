/*
 * Returns the picture for an id within a project, cached on the client for an hour per id and
 * project pair. It reuses the cenSession field across requests and opens a new trusted service
 * session when needed. The project is opened, DisplayPic resolves where the image lives, and the
 * action either sends the file's bytes or redirects to the resolved path.
 */
using System;
using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.UI;
using MqCenCore;
using MqUtilsNET;

namespace ServiceCensusCore.Controllers
{
    public partial class ViewIconController : Controller
    {
        // GET: Image
        [OutputCache(Duration = 3600, VaryByParam = "id;project", Location = OutputCacheLocation.Client)]
        public ActionResult GetImage(int project, int id)
        {
            ActionResult actionResult;
            try
            {
                bool reOpenSession = false;
                // A new session is opened when there is none or when the current one doesn't know
                // the requested project.
                if (cenSession == null)
                {
                    reOpenSession = true;
                }
                else if (!cenSession.Projects.Exists(project))
                {
                    reOpenSession = true;
                }
                if (reOpenSession)
                {
                    cenSession = new MqCensusSessionCore();
                    VNLogonInfoFile serviceLogonInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
                    cenSession.OpenTrustedSession(serviceLogonInfo.User, serviceLogonInfo.CenSessionFile,
                                       "<trusted-session-key>");
                }                

                VNProject prj = cenSession.Projects.Get(project);
                prj.Open();
                DisplayPic dp = new DisplayPic(prj, id);
                DisplayPic.PathType pathType = DisplayPic.PathType.PhysicalOrCached;
                // Path can change pathType through ref. If it stays PhysicalOrCached, the path is
                // a file to read; otherwise it is a redirect target.
                string path = dp.Path(ref pathType);
                if (pathType == DisplayPic.PathType.PhysicalOrCached)
                {
                    byte[] fileBytes = System.IO.File.ReadAllBytes(path);
                    actionResult = File(fileBytes, "image/*");
                }
                else
                {
                    actionResult = Redirect(path);
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogError(ex);
                // Any exception is logged and reported as 404.
                actionResult = HttpNotFound();
            }
            return actionResult;
        }

        
    }
}
