/*
 * Runs a Google Workspace ChromeOS device import. It opens a trusted VIZOR session and loads the
 * first Google Workspace user-import rule. It then authorizes against the Admin Directory API with
 * that rule's client ID and secret, and passes a DirectoryService to GSuiteClient, which imports
 * into the GSuiteIndividuals project. Without a stored token, the user is redirected to Google's
 * consent page; the callback controller later returns them to this action, which then runs with a
 * credential. The "sim" query value skips authorization and runs the client in simulation mode. A
 * finished import ends at the IndexAsync view.
 */
using Google.Apis.Admin.Directory.directory_v1.Data;
using Google.Apis.Admin.Directory.directory_v1;
using Google.Apis.Auth.OAuth2.Mvc;
using Google.Apis.Auth.OAuth2.Responses;
using Google.Apis.Auth.OAuth2.Web;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using GSuiteAPI;
using MqCenCore;
using MqUtilsNET;
using RecordImporter;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Web.Mvc;

namespace ServiceCensusCore.Controllers
{
    public class GSuiteController : Controller
    {
        /// <summary>
        /// Name sent to Google with Directory API requests and written to the event log.
        /// </summary>
        const string ApplicationName = "VIZOR";
        const string QRY_STR_SIMULATION_MODE = "sim";
        const string TRUSTED_SESSION_KEY = "TRUSTED-SESSION-KEY-PLACEHOLDER";
        [HttpPost]
        public async Task<ActionResult> MobileDevicesToXML(string userName)
        {
            try
            {
                return Json(new { Success = true, Message = "Now you can close this window" }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception)
            {
                throw;
            }
        }

        [HttpGet]
        public async Task<ActionResult> ChomeOSDevicesToXML()
        {
            // This failure JSON is what the caller gets when an exception is caught before any
            // other result is chosen.
            ActionResult ar = Json(new { Success = false, Simulation = false, Message = "Problems synchronizing devices. See event log for more information." }, JsonRequestBehavior.AllowGet);
            string clientId;
            string tenantId;
            string clientSecret;
            GSuiteClient client = null;

            try
            {
                MqEventLog.LogInformation("GSuite.ChomeOSDevicesToXML, Starting synchronization with GSuite.",
                    MqEventLog.EventLogLevel.FROM_WCF_SVC_IMPORT);

                MqCensusSessionCore session = new MqCensusSessionCore();
                VNLogonInfoFile vnLogInfo = new VNLogonInfoFile(VNLogonInfoFile.GetServiceLogonInfoFile());
                // The session uses the service's logon user and session file. If it cannot be
                // opened, the caller gets the "Could not create a VIZOR session" JSON.
                if (session.OpenTrustedSession(vnLogInfo.User, vnLogInfo.CenSessionFile, TRUSTED_SESSION_KEY))
                {
                    ImportRuleCollection coll = new ImportRuleCollection();
                    List<UserImportRule> rules = coll.Load<UserImportRule>(ImportRuleDefinition.ImportEntityType.UserImport, ImportRuleDefinition.SourceSystemType.GoogleWorkspace, session);
                    if (rules.Count > 0)
                    {
                        // Only the first matching rule is used; any further rules are ignored.
                        UserImportRule rule = rules[0];
                        clientId = rule.ClientID;
                        tenantId = rule.TenantID;
                        clientSecret = rule.SecretKey;
                        bool simulation = MqCenUtils.IfNullBoolean(Request.QueryString[QRY_STR_SIMULATION_MODE]);
                        if (!simulation)
                        {
                            if (rule.Enabled)
                            {
                                // The metadata is built once, from the first rule seen, and then
                                // reused. The callback controller reads this same instance, so
                                // later changes to the rule's client ID or secret are not picked
                                // up while it is set.
                                if (null == AuthResources.AppFlowMetadata)
                                {
                                    AuthResources.AppFlowMetadata = new Google.Apis.Sample.MVC4.AppFlowMetadata(clientId, clientSecret);
                                }

                                MqEventLog.LogInformation("GSuite.ChomeOSDevicesToXML, new AppFlowMetadata created.",
                                    MqEventLog.EventLogLevel.FROM_WCF_SVC_IMPORT);

                                AuthorizationCodeMvcApp authWeb = new AuthorizationCodeMvcApp(this, AuthResources.AppFlowMetadata);
                                // AuthorizeAsync looks for a stored token for the current user.
                                // Without one, it returns no credential and a RedirectUri that
                                // points to Google's consent page.
                                AuthorizationCodeWebApp.AuthResult authResult = await authWeb.AuthorizeAsync(new System.Threading.CancellationToken());

                                if (null != authResult.Credential)
                                {
                                    MqEventLog.LogInformation("GSuite.ChomeOSDevicesToXML, Creating Directory Service.\nFor user:" + authResult.Credential.UserId + "and aplication: " + ApplicationName,
                                                MqEventLog.EventLogLevel.FROM_WCF_SVC_IMPORT);

                                    DirectoryService ds = new DirectoryService(new BaseClientService.Initializer()
                                    {
                                        HttpClientInitializer = authResult.Credential,
                                        ApplicationName = ApplicationName
                                    });
                                    client = new GSuiteClient(tenantId, clientSecret, ds);
                                }
                                else
                                {
                                    MqEventLog.LogInformation("GSuite.ChomeOSDevicesToXML, No current credentials. Need to authenticate with URI:\n" + authResult.RedirectUri + "\nfor aplication: " + ApplicationName, MqEventLog.EventLogLevel.FROM_WCF_SVC_IMPORT);
                                    // After consent, Google calls AuthCallbackController. That
                                    // controller stores the token and redirects back here, where
                                    // the second pass finds the credential.
                                    ar = new RedirectResult(authResult.RedirectUri);
                                }
                            }
                            else
                            {
                                // A disabled rule gets a static notice page, and client stays
                                // null, so no import runs.
                                ar = Redirect("/connect/GSuite/NotEnabled.htm");
                            }
                        }
                        else
                        {
                            // Simulation builds a DirectoryService with no credential and sets the
                            // client's Simulation flag instead of authorizing.
                            DirectoryService ds = new DirectoryService();
                            client = new GSuiteClient(tenantId, clientSecret, ds);
                            client.Simulation = true;
                        }


                        // client is set only when a credential was found or in simulation mode.
                        // The consent-redirect and disabled paths skip the import and keep their
                        // own result.
                        if (client != null)
                        {
                            client.ImportDevices(session.OpenProject(VNProject.ProjTemplate.GSuiteIndividuals));
                            ar = RedirectToAction("IndexAsync", "GSuite");
                        }

                        tenantId = null;
                        clientSecret = null;
                        client = null;
                    }
                    else
                    {
                        // The message includes the numeric source-system ID that was searched, so
                        // the missing rule can be identified.
                        ar = Content("No import rules for Google G Suite found - ID:" + (int)ImportRuleDefinition.SourceSystemType.GoogleWorkspace);
                    }

                }
                else
                {
                    ar = Json(new { Success = false, Simulation = false, Message = "Could not create a VIZOR session." }, JsonRequestBehavior.AllowGet);
                }
                session = null;

            }
            catch (Exception e)
            {
                // The exception is logged but not rethrown. The caller receives whatever ar held
                // at that moment, often the default failure JSON.
                MqEventLog.LogError(e);
            }

            return ar;
        }

        [HttpGet]
        public ActionResult IndexAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Target of the redirect after a completed import.
                return View();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
