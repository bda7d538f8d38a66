/*
 * Exposes a set of JSON operations that mostly act as a relay to a remote card and customer
 * service. Each relaying operation follows the same path: log the request, call
 * ValidateSession(SessionStatus.Reload) on the shared RESTServiceCaller, post the request to an
 * endpoint under ServiceResource.BaseURL, and if the reply's Resultado is "99", repeat the call
 * once through RetryCall after creating a new session. Several operations check their input
 * locally first and, when it fails, return a locally built error response without any remote call.
 * Composite flows chain calls in a fixed order: OrderNIP runs DisableNIP first, and ReportLostCard
 * and RepositioningCard run CancelCard before the reposition call. Every operation logs any
 * exception through MqEventLog and rethrows it.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using CallerElbetixService;
using ProxyElbetix;
using ProxyElbetix.Entities;
using ProxyElbetix.Entities.Helpers;
using MqUtilsNET;

namespace RoutingServiceElbetix
{
    /// <summary>
    /// Because InstanceContextMode is PerCall, each incoming request gets a new Routing instance
    /// and so a new _serviceCaller. Nothing held in instance fields carries over from one request
    /// to the next. GetToken uses WebGet. All other operations use WebInvoke, which defaults to
    /// POST, and take a JSON body that is deserialized into the parameter type.
    /// </summary>
    [ServiceContract]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class Routing
    {
        /// <summary>
        /// This is the single caller used for session checks, posts and retries within one request.
        /// RetryCall and the composite flows (OrderNIP, ReportLostCard, RepositioningCard) work
        /// against this same instance, so they see the same session state for the life of the
        /// request.
        /// </summary>
        RESTServiceCaller _serviceCaller = new RESTServiceCaller();

        /// <summary>
        /// Returns the current session token as JSON. It is the only GET operation and takes no
        /// input.
        /// </summary>
        [OperationContract]
        [WebGet(ResponseFormat = WebMessageFormat.Json, UriTemplate = "GetToken")]
        public string GetToken()
        {
            // Stays as the empty string when ValidateSession returns false. A client therefore
            // gets "" rather than an error when no session could be validated.
            string token = "";
            try
            {
                // The token is read from SessionResources only after ValidateSession succeeds, so
                // the value returned is whatever that call left there.
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    token = SessionResources.Token;
                }
                // The log line records only whether a token was obtained, based on null or empty.
                // The token value itself is not written to the log.
                MqEventLog.LogInformation(String.IsNullOrEmpty(token) ? "Token not obtained" : "Token obtained");
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                // A bare throw rethrows the original exception with its stack trace after it has
                // been logged. The same pattern closes every operation in this class.
                throw;
            }
            return token;
        }

        /// <summary>
        /// Divides a decimal amount by a conversion rate fetched from a remote service and returns
        /// the quotient as a double.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ConvertUDIs")]
        public double ConvertUDIs(string valueToConvert)
        {
            // The raw string is logged before parsing, so input that fails to parse still appears
            // in the log.
            MqEventLog.LogInformation("Value Recived: " + valueToConvert);
            decimal result = 0;
            // Parsing happens outside the try block, so a FormatException or null input is not
            // logged by this method. InvariantCulture means "1500.75" parses with a dot as the
            // decimal separator. The default Number style also accepts "1,500.75" with a comma as
            // a thousands separator.
            Decimal amountToConvert = Decimal.Parse(valueToConvert, CultureInfo.InvariantCulture);
            // A new ElbetixBank client is created on every call and is not reused between
            // requests.
            VNWebSvcCustom.ElbetixBank srv = new VNWebSvcCustom.ElbetixBank();
            try
            {
                MqEventLog.LogInformation("Value to Convert: " + amountToConvert);
                // The rate source URL comes from the UDIsConvRateURL appSetting. If that key is
                // absent, the indexer yields null and null is passed on.
                double conversionRate = srv.GetUDIsConvRate(System.Configuration.ConfigurationManager.AppSettings["UDIsConvRateURL"]);
                // Example: amount 1000 with rate 6.5 gives 1000 / 6.5m = 153.846153846153846….
                // Convert.ToDecimal keeps the double to about 15 significant digits first. A rate
                // of 0 raises DivideByZeroException, which is caught, logged and rethrown.
                result = amountToConvert / Convert.ToDecimal(conversionRate);
                MqEventLog.LogInformation("Convert Rate: " + conversionRate.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }
            // The decimal result is converted to double for the JSON reply, so digits beyond
            // double precision are lost.
            return Convert.ToDouble(result);
        }

        /// <summary>
        /// Runs local validation, then relays the first authentication step to the remote
        /// wsCCAutenticacionFaseUno endpoint.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "AuthPhaseOne")]
        public AuthPhaseOne AuthPhaseOne(AuthPhaseOneRequest data)
        {
            AuthPhaseOne result = null;
            try
            {
                // Validation runs before anything is logged or sent, so an invalid request never
                // reaches the session check or the remote endpoint.
                ValidationResult validation = data.ValidateRequest();
                if(validation.IsOk){
                    MqEventLog.LogInformation("AuthPhaseOne");
                    MqEventLog.LogInformation("AuthPhaseOne:" + data);
                    if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                    {
                        // The session must be validated first; if ValidateSession returns false,
                        // no post is made. The final true argument is passed the same way in every
                        // call in this class.
                        result = _serviceCaller.GetPostResponse<AuthPhaseOneRequest, AuthPhaseOne>(ServiceResource.BaseURL,
                                ServiceResource.wsCCAutenticacionFaseUno,
                                data, true);
                        // Only an exact string match on "99" triggers the retry. Any other code,
                        // including an error code, is returned to the caller unchanged.
                        if (result.RespuestaWsCCAutenticacionFaseUno.Resultado == "99")
                        {
                            result = RetryCall<AuthPhaseOneRequest, AuthPhaseOne>(data, ServiceResource.wsCCAutenticacionFaseUno);
                        }
                    }
                }else{
                    // The local error uses Resultado "0001" together with the validation messages,
                    // so a client can receive either this code or one produced by the remote
                    // service.
                    result = new AuthPhaseOne()
                    {
                        RespuestaWsCCAutenticacionFaseUno = new RespuestaWsCCAutenticacionFaseUno()
                        {
                            Resultado = "0001",
                            MensajeResultado = validation.Messages
                        }
                    };
                }
                // Logs the final response, which is the retried response when a retry happened.
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Relays the request to wsCCObtenerPreguntasAutenticacion with no local validation. The
        /// request body is passed through unchanged apart from the retry rule.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "GetAuthQuestions")]
        public AuthQuestionsResponse GetAuthQuestions(AuthQuestionsRequest data)
        {
            AuthQuestionsResponse result = null;
            try
            {
                MqEventLog.LogInformation("GetAuthQuestions");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<AuthQuestionsRequest, AuthQuestionsResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCObtenerPreguntasAutenticacion,
                        data, true);
                    // A Resultado of exactly "99" causes a single retry after a new session is
                    // created.
                    if (result.RespuestaWsCCObtenerPreguntasAutenticacion.Resultado == "99")
                    {
                        result = RetryCall<AuthQuestionsRequest, AuthQuestionsResponse>(data, ServiceResource.wsCCObtenerPreguntasAutenticacion);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Relays a customer information lookup to wsCCObtieneInformacionCliente with no local
        /// checks.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "GetCustomerInfo")]
        public CustomerInfoResponse GetCustomerInfo(GetCustomerInfoRequest data)
        {
            CustomerInfoResponse result = null;
            try
            {
                MqEventLog.LogInformation("GetCustomerInfo");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<GetCustomerInfoRequest, CustomerInfoResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCObtieneInformacionCliente,
                        data, true);
                    // The retry replaces result entirely, so the first reply is discarded.
                    if (result.RespuestaWsCCObtieneInformacionCliente.Resultado == "99")
                    {
                        result = RetryCall<GetCustomerInfoRequest, CustomerInfoResponse>(data, ServiceResource.wsCCObtieneInformacionCliente);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Requires a non-empty respuesta before relaying the answer to
        /// wsCCValidaRespuestaPreguntaSecreta.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ValidateCustomerAnswer")]
        public ValidateAnswerResponse ValidateCustomerAnswer(ValidateAnswerRequest data)
        {
            ValidateAnswerResponse result = null;
            try
            {
                // A null or empty respuesta skips the remote call entirely and builds a local
                // reply.
                if (!String.IsNullOrEmpty(data.respuesta))
                {
                    MqEventLog.LogInformation("ValidateCustomerAnswer");
                    MqEventLog.LogInformation(data.ToString());
                    if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                    {
                        result = _serviceCaller.GetPostResponse<ValidateAnswerRequest, ValidateAnswerResponse>(ServiceResource.BaseURL,
                            ServiceResource.wsCCValidaRespuestaPreguntaSecreta,
                            data, true);
                        if (result.RespuestaWsCCValidaRespuestaPreguntaSecreta.Resultado == "99")
                        {
                            result = RetryCall<ValidateAnswerRequest, ValidateAnswerResponse>(data, ServiceResource.wsCCValidaRespuestaPreguntaSecreta);
                        }
                    }
                }
                else
                {
                    // The local reply uses Resultado "1111" and sets Valida to "X". This lets a
                    // client tell a missing answer apart from a remote validation result.
                    result = new ValidateAnswerResponse()
                    {
                        RespuestaWsCCValidaRespuestaPreguntaSecreta = new RespuestaWsCCValidaRespuestaPreguntaSecreta()
                        {
                            Resultado = "1111",
                            MensajeResultado = "El campo respuesta es requerido.",
                            Valida = "X",

                        }
                    };
                }
                // Logs the response from either branch, the remote reply or the locally built one.
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Relays the general customer info request and then fills presentation fields on the
        /// reply.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "GetGeneralCustomerInfo")]
        public GeneralInfoResponse GetGeneralCustomerInfo(GetGeneralCustomerInfoRequest data)
        {
            GeneralInfoResponse result = null;
            try
            {
                MqEventLog.LogInformation("GetCustomerGeneralInfo");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<GetGeneralCustomerInfoRequest, GeneralInfoResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCInformacionCliente,
                        data, true);
                    if (result.RespuestaWsCCInformacionCliente.Resultado == "99")
                    {
                        result = RetryCall<GetGeneralCustomerInfoRequest, GeneralInfoResponse>(data, ServiceResource.wsCCInformacionCliente);
                    }

                    //Preparando objeto para capa de presentación
                    result.RespuestaWsCCInformacionCliente.Nombre = result.RespuestaWsCCInformacionCliente.GetFullName();
                    // This step runs after any retry, so it applies to the final reply. Nombre is
                    // overwritten with GetFullName() just before it. EstatusCliente is always set
                    // to "Activo", whatever Resultado the remote service returned.
                    result.RespuestaWsCCInformacionCliente.EstatusCliente = "Activo";
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// The public route is ConsultaSaldoCuentaEje, not the method name, so clients must use the
        /// UriTemplate value. The body is relayed to wsCCConsultaSaldoCuentaEje.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ConsultaSaldoCuentaEje")]
        public AccountBalanceResponse GetBalanceShaftAccount(BalanceShaftAccountRequest data)
        {
            AccountBalanceResponse result = null;
            try
            {
                MqEventLog.LogInformation("ConsultaSaldoCuentaEje");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<BalanceShaftAccountRequest, AccountBalanceResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCConsultaSaldoCuentaEje,
                        data, true);
                    // A Resultado of exactly "99" leads to one retry with a freshly created
                    // session.
                    if (result.RespuestaWsCCConsultaSaldoCuentaEje.Resultado == "99")
                    {
                        result = RetryCall<BalanceShaftAccountRequest, AccountBalanceResponse>(data, ServiceResource.wsCCConsultaSaldoCuentaEje);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// The route is ObtieneInformacionProductosCliente. It relays to
        /// WsCCObtieneInformacionProductosCliente, whose name starts with a capital W, unlike the
        /// other resources.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ObtieneInformacionProductosCliente")]
        public CustomerInfoProductsResponse GetInfoProducts(CustomerInfoProductsRequest data)
        {
            CustomerInfoProductsResponse result = null;
            try
            {
                MqEventLog.LogInformation("ObtieneInformacionProductosCliente");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                     result = _serviceCaller.GetPostResponse<CustomerInfoProductsRequest, CustomerInfoProductsResponse>(ServiceResource.BaseURL,
                        ServiceResource.WsCCObtieneInformacionProductosCliente,
                                data, true);
                     // As elsewhere, only "99" triggers the single retry.
                     if (result.RespuestaWsCCObtieneInformacionProductosCliente.Resultado == "99")
                     {
                         result = RetryCall<CustomerInfoProductsRequest, CustomerInfoProductsResponse>(data, ServiceResource.WsCCObtieneInformacionProductosCliente);
                     }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Relays the account info request and, on success, calls PrepareResponse so the reply is
        /// shaped for display.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ConsultaInformacionCuentaEje")]
        public AccountInfoResponse GetAccountInfo(AccountInfoRequest data)
        {
            AccountInfoResponse result = null;
            try
            {
                MqEventLog.LogInformation("ConsultaInformacionCuentaEje");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<AccountInfoRequest, AccountInfoResponse>(ServiceResource.BaseURL,
                    ServiceResource.wsCCConsultaInformacionCuentaEje,
                     data, true);
                    if (result.RespuestaWsCCConsultaInformacionCuentaEje.Resultado == "99")
                    {
                        result = RetryCall<AccountInfoRequest, AccountInfoResponse>(data, ServiceResource.wsCCConsultaInformacionCuentaEje);
                    }
                    //Validamos que no tengas un error y ahora si preparamos la informacion para la pagina
                    ;
                }
                // result is still null when ValidateSession returns false. This guard skips both
                // PrepareResponse and logging in that case, so the method returns null.
                if (result != null)
                {
                    // Both sides go through Convert.ToInt32, so "0000", "00" and "0" all count as
                    // success. Convert.ToInt32 of a null string returns 0 and also takes this
                    // branch. A non-numeric code throws FormatException, which is logged and
                    // rethrown.
                    if (Convert.ToInt32(result.RespuestaWsCCConsultaInformacionCuentaEje.Resultado) == Convert.ToInt32("0000"))
                    {

                        // Runs only for a successful code, so the failure replies keep the shape
                        // the remote service returned.
                        result.RespuestaWsCCConsultaInformacionCuentaEje.PrepareResponse();
                    }
                    MqEventLog.LogInformation(result.ToString());
                }
                
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Hits the same endpoint as GetAccountInfo but uses the single-type-argument
        /// GetPostResponse overload, which returns the reply as a string.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ConsultaInformacionCuentaEjeString")]
        public string GetAccountInfoString(AccountInfoRequest data)
        {
            // Starts as the empty string, so the method returns "" rather than null when
            // ValidateSession returns false.
            string result = string.Empty;
            try
            {
                MqEventLog.LogInformation("ConsultaInformacionCuentaEje");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    // There is no Resultado to inspect on a string reply, so this operation has no
                    // "99" retry.
                    result = _serviceCaller.GetPostResponse<AccountInfoRequest>(ServiceResource.BaseURL,
                    ServiceResource.wsCCConsultaInformacionCuentaEje,
                     data, true);
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Validates and prepares the transactions request, relays it, then normalizes and prepares
        /// the reply.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ConsultaTransacciones")]
        public TransactionsResponse GetTransactions(TransacctionsRequest data)
        {
            TransactionsResponse result = null;
            try
            {
                MqEventLog.LogInformation("Before Validate: " + data.ToString());
                // Local validation runs first. The request is changed by PrepareRequest only when
                // validation passes.
                ValidationResult validationResult = data.ValidateRequest();
                if (validationResult.IsOk)
                {
                    // PrepareRequest changes data in place before the post. Both the first call
                    // and any RetryCall therefore send the prepared form, and the later log lines
                    // show that form.
                    data.PrepareRequest();
                    MqEventLog.LogInformation("after PrepareRequest: " + data.ToString());

                    MqEventLog.LogInformation("ConsultaTransacciones");
                    MqEventLog.LogInformation(data.ToString());
                    if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                    {
                        result = _serviceCaller.GetPostResponse<TransacctionsRequest, TransactionsResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCConsultaTransacciones,
                        data, true);
                        if (result.RespuestaWsCCConsultaTransacciones.Resultado == "99")
                        {
                            result = RetryCall<TransacctionsRequest, TransactionsResponse>(data, ServiceResource.wsCCConsultaTransacciones);
                        }

                        // When the remote reply has no Transacciones object, an empty one with a
                        // null collection is put in its place. This is needed so the later
                        // PrepareResponse call on Transacciones has an object to run on.
                        if (result.RespuestaWsCCConsultaTransacciones.Transacciones == null)
                        {
                            result.RespuestaWsCCConsultaTransacciones.Transacciones = new Transacciones()
                            {
                                TransaccionesCollection = null
                            };
                        }


                        //Validamos que no tengas un error y ahora si preparamos la informacion para la pagina
                        ;
                    }
                    // Guards against the null result left when ValidateSession returns false.
                    if (result != null)
                    {
                        // Uses the same numeric comparison as GetAccountInfo: "0000", "00" and "0"
                        // all equal 0, and a non-numeric code throws.
                        if (Convert.ToInt32(result.RespuestaWsCCConsultaTransacciones.Resultado) == Convert.ToInt32("0000"))
                        {

                            result.RespuestaWsCCConsultaTransacciones.Transacciones.PrepareResponse();
                        }
                        MqEventLog.LogInformation(result.ToString());
                    }
                }
                else
                {
                    // The validation failure reply uses Resultado "01" and an empty, non-null
                    // TransaccionesCollection. It takes its messages from a fresh call to
                    // ValidateRequest.
                    result = new TransactionsResponse()
                    {
                        RespuestaWsCCConsultaTransacciones = new RespuestaWsCCConsultaTransacciones()
                        {
                            Resultado = "01",
                            MensajeResultado = data.ValidateRequest().Messages

                            ,
                            Transacciones = new Transacciones()
                            {
                                TransaccionesCollection = new List<TransaccionesCollection>()
                            }
                        }
                    };
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Relays a card activation request to wsCCActivacionTarjeta with no local checks.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ActivacionTarjeta")]
        public ActivationCardResponse ActivateCard(ActivationCardRequest data)
        {
            ActivationCardResponse result = null;
            try
            {
                MqEventLog.LogInformation("ConsultaTransacciones");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<ActivationCardRequest, ActivationCardResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCActivacionTarjeta,
                        data, true);
                    // Retries once on "99". The second reply is returned even if it is again "99".
                    if (result.RespuestaWsCCActivacionTarjeta.Resultado == "99")
                    {
                        result = RetryCall<ActivationCardRequest, ActivationCardResponse>(data, ServiceResource.wsCCActivacionTarjeta);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Fetches the list of block or unblock reasons from wsCCMotivoBloqueoDesbloqueoTarjeta.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "MotivoBloqueoDesbloqueoTarjeta")]
        public ReasonBlockUnBlockResponse GetReasonsBlockUnblockCard(ReasonBlockUnBlockRequest data)
        {
            ReasonBlockUnBlockResponse result = null;
            try
            {
                MqEventLog.LogInformation("MotivoBloqueoDesbloqueoTarjeta");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<ReasonBlockUnBlockRequest, ReasonBlockUnBlockResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCMotivoBloqueoDesbloqueoTarjeta,
                        data, true);
                    if (result.RespuestaWsCCMotivoBloqueoDesbloqueoTarjeta.Resultado == "99")
                    {
                        result = RetryCall<ReasonBlockUnBlockRequest, ReasonBlockUnBlockResponse>(data, ServiceResource.wsCCMotivoBloqueoDesbloqueoTarjeta);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Requires a reason id, left-pads a one-character id to two characters, then relays the
        /// block request.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "BloqueoTarjeta")]
        public BlockCardResponse BlockCard(BlockCardRequest data)
        {
            BlockCardResponse result = null;

            try
            {
                // A null or empty idMotivoBloqueoDesbloqueoTarjeta skips the remote call and
                // produces a local "01" reply.
                if (!String.IsNullOrEmpty(data.idMotivoBloqueoDesbloqueoTarjeta))
                {
                    
                    // Only length 1 is padded. For example, "3" becomes "03", while "12" and "123"
                    // are sent unchanged.
                    if (data.idMotivoBloqueoDesbloqueoTarjeta.Length == 1)
                        data.idMotivoBloqueoDesbloqueoTarjeta = data.idMotivoBloqueoDesbloqueoTarjeta.PadLeft(2, '0');

                    MqEventLog.LogInformation("BloqueoTarjeta");
                    MqEventLog.LogInformation(data.ToString());
                    if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                    {
                        result = _serviceCaller.GetPostResponse<BlockCardRequest, BlockCardResponse>(ServiceResource.BaseURL,
                            ServiceResource.wsCCBloqueoTarjeta,
                            data, true);
                        if (result.RespuestaWsCCBloqueoTarjeta.Resultado == "99")
                        {
                            result = RetryCall<BlockCardRequest, BlockCardResponse>(data, ServiceResource.wsCCBloqueoTarjeta);
                        }
                    }
                }
                else
                {
                    // This local reply uses the same "01" code as other local validation failures,
                    // with a fixed message.
                    result = new BlockCardResponse()
                    {
                        RespuestaWsCCBloqueoTarjeta = new RespuestaWsCCBloqueoTarjeta()
                        {
                            Resultado = "01",
                            MensajeResultado = "El motivo no puede ser vacío"
                        }
                    };
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Handles unblocking the same way BlockCard handles blocking: a reason is required and a
        /// one-character id is padded. The request goes to wsCCDesbloqueoTarjeta.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "DesBloqueoTarjeta")]
        public UnBlockCardResponse UnblockCard(UnBlockCardRequest data)
        {
            UnBlockCardResponse result = null;

            try
            {
                
                if (!String.IsNullOrEmpty(data.idMotivoBloqueoDesbloqueoTarjeta))
                {
                    // For example, "7" is sent as "07". Ids of two or more characters pass through
                    // as they are.
                    if (data.idMotivoBloqueoDesbloqueoTarjeta.Length == 1)
                        data.idMotivoBloqueoDesbloqueoTarjeta = data.idMotivoBloqueoDesbloqueoTarjeta.PadLeft(2, '0');

                    MqEventLog.LogInformation("DesBloqueoTarjeta");
                    MqEventLog.LogInformation(data.ToString());
                    if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                    {
                        result = _serviceCaller.GetPostResponse<UnBlockCardRequest, UnBlockCardResponse>(ServiceResource.BaseURL,
                            ServiceResource.wsCCDesbloqueoTarjeta,
                            data, true);
                        if (result.RespuestaWsCCDesbloqueoTarjeta.Resultado == "99")
                        {
                            result = RetryCall<UnBlockCardRequest, UnBlockCardResponse>(data, ServiceResource.wsCCDesbloqueoTarjeta);
                        }
                    }
                }
                else
                {
                    // An empty reason produces a local "01" reply with no remote call.
                    result = new UnBlockCardResponse()
                    {
                        RespuestaWsCCDesbloqueoTarjeta = new RespuestaWsCCDesbloqueoTarjeta()
                        {
                            Resultado = "01",
                            MensajeResultado = "El motivo no puede ser vacío"
                        }
                    };
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Relays a PIN shipment tracking query to wsCCConsultaTrackingEnvioPIN.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ConsultaEnvioNIP")]
        public CheckPINShipmentResponse GetPINShipment(CheckPINShipmentRequest data)
        {
            CheckPINShipmentResponse result = null;
            try
            {
                MqEventLog.LogInformation("ConsultaEnvioNIP");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<CheckPINShipmentRequest, CheckPINShipmentResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCConsultaTrackingEnvioPIN,
                        data, true);
                    if (result.RespuestaWsCCConsultaTrackingEnvioPIN.Resultado == "99")
                    {
                        result = RetryCall<CheckPINShipmentRequest, CheckPINShipmentResponse>(data, ServiceResource.wsCCConsultaTrackingEnvioPIN);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Reuses the CheckPINShipmentRequest type as the request body but posts to the card
        /// tracking endpoint and reads a CheckCardShipmentResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ConsultaEnvioTarjeta")]
        public CheckCardShipmentResponse GetCardShipment(CheckPINShipmentRequest data)
        {
            CheckCardShipmentResponse result = null;
            try
            {
                MqEventLog.LogInformation("ConsultaEnvioNIP");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<CheckPINShipmentRequest, CheckCardShipmentResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCConsultaTrackingEnvioTarjeta,
                        data, true);
                    // The retry check reads RespuestaWsCCConsultaTrackingEnvioTarjeta, the card
                    // tracking field of the reply.
                    if (result.RespuestaWsCCConsultaTrackingEnvioTarjeta.Resultado == "99")
                    {
                        result = RetryCall<CheckPINShipmentRequest, CheckCardShipmentResponse>(data, ServiceResource.wsCCConsultaTrackingEnvioTarjeta);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Fetches the list of cancellation reasons from wsCCMotivoCancelacionTarjeta.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "MotivoCancelacionTarjeta")]
        public ReasonCancellationResponse GetReasonsCancellationCard(ReasonCancellationRequest data)
        {
            ReasonCancellationResponse result = null;
            try
            {
                MqEventLog.LogInformation("MotivoCancelacionTarjeta");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<ReasonCancellationRequest, ReasonCancellationResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCMotivoCancelacionTarjeta,
                        data, true);
                    if (result.RespuestaWsCCMotivoCancelacionTarjeta.Resultado == "99")
                    {
                        result = RetryCall<ReasonCancellationRequest, ReasonCancellationResponse>(data, ServiceResource.wsCCMotivoCancelacionTarjeta);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Orders a new PIN in two steps. DisableNIP must succeed before the order request is sent,
        /// and the same data object is used for both calls.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "OrdenarNIP")]
        public OrderNIPResponse OrderNIP(OrderNIPRequest data)
        {
            OrderNIPResponse result = null;
            DisableNIPResponse disable = null;
            try
            {
                MqEventLog.LogInformation("OrdenarNIP");
                MqEventLog.LogInformation(data.ToString());
                // DisableNIP runs its own session check and retry, so this step is complete before
                // the order post begins.
                disable = DisableNIP(data);
                // This is an exact string comparison with "0000", unlike the Convert.ToInt32
                // checks elsewhere, so "0" or "00" here would not count as success.
                if (disable.RespuestaWsCCDeshabilitarNIP.Resultado == "0000")
                {
                    if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                    {

                        result = _serviceCaller.GetPostResponse<OrderNIPRequest, OrderNIPResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCOrdenarNIP,
                        data, true);
                        if (result.RespuestaWsCCOrdenarNIP.Resultado == "99")
                        {
                            result = RetryCall<OrderNIPRequest, OrderNIPResponse>(data, ServiceResource.wsCCOrdenarNIP);
                        }
                    }
                }
                else
                {
                    // When disabling fails, its Resultado and MensajeResultado are copied into the
                    // order reply. The client then sees the disable failure under the order
                    // response's shape.
                    result = new OrderNIPResponse()
                    {
                        RespuestaWsCCOrdenarNIP = new RespuestaWsCCOrdenarNIP()
                        {
                            Resultado = disable.RespuestaWsCCDeshabilitarNIP.Resultado,
                            MensajeResultado = disable.RespuestaWsCCDeshabilitarNIP.MensajeResultado
                        }
                    };
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Cancels a card as lost or stolen with a fixed reason, then requests a replacement for
        /// the same account. The reposition call happens only if the cancellation succeeded.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ReporteRoboExtravio")]
        public RepositionCardResponse ReportLostCard(ReportLostCardRequest data)
        {

            RepositionCardResponse result = null;
            CancellationCardResponse cancel = null;
            ValidationResult validation = null;
            try
            {
                MqEventLog.LogInformation("ReportLostCard");
                MqEventLog.LogInformation(data.ToString());
                // Local validation gates the whole flow. If it fails, neither the cancel call nor
                // the reposition call is made.
                validation = data.ValidateRequest();
                if (validation.IsOk)
                {
                    // Overrides any reason the client sent with "01" before the cancellation
                    // request is built from data.
                    data.idMotivoCancelacionTarjeta = "01";
                    MqEventLog.LogInformation(data.ToString());
                    // CancelCard validates the new CancellationCardRequest again and may return
                    // its own "01" failure. That failure then flows into the else branch below.
                    cancel = CancelCard(new CancellationCardRequest(data));

                    // Success is checked numerically, so "0000" and "0" both pass. A null
                    // Resultado converts to 0, and a non-numeric one throws.
                    if (Convert.ToInt32(cancel.RespuestaWsCCCancelacionTarjeta.Resultado) == Convert.ToInt32("0000"))
                    {
                        MqEventLog.LogInformation("RepositionCard");
                        // If this extra session check returns false, result stays null even though
                        // the card was already cancelled. The method then returns null.
                        if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                        {
                            RepositioningCardRequest request = new RepositioningCardRequest();
                            request.numeroDeCuenta = data.numeroDeCuenta;
                            // Only numeroDeCuenta is copied. The RepositioningCardRequest argument
                            // selects the private RepositioningCard overload, not the public
                            // operation.
                            result = RepositioningCard(request);
                        }

                    }
                    else
                    {
                        // A failed cancellation is reported in the reposition reply's shape, using
                        // the cancellation's code and message.
                        result = new RepositionCardResponse()
                        {
                            RespuestaWsCCReposicionTarjeta = new RespuestaWsCCReposicionTarjeta()
                            {
                                Resultado = cancel.RespuestaWsCCCancelacionTarjeta.Resultado,
                                MensajeResultado = cancel.RespuestaWsCCCancelacionTarjeta.MensajeResultado
                            }
                        };
                    }
                }
                else
                {
                    result = new RepositionCardResponse()
                    {
                        RespuestaWsCCReposicionTarjeta = new RespuestaWsCCReposicionTarjeta()
                        {
                            Resultado = "01",
                            MensajeResultado = validation.Messages
                        }
                    };
                }
                // result can be null only on the path where the session check before repositioning
                // returned false.
                if(result != null)
                {
                    MqEventLog.LogInformation(result.ToString());
                }
                
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// The public ReposicionTarjeta operation validates the request, normalizes the
        /// cancellation reason, cancels the card, and then repositions it through the private
        /// overload.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "ReposicionTarjeta")]
        public RepositionCardResponse RepositioningCard(CancellRepositionCardRequest data)
        {

            RepositionCardResponse result = null;
            CancellationCardResponse cancel = null;
            ValidationResult validation = null;
            try
            {
                // Validation runs before logging, and its outcome decides whether the cancel and
                // reposition calls happen at all.
                validation = data.ValidateRequest();
                MqEventLog.LogInformation("CancelAndRepositionCard");
                MqEventLog.LogInformation(data.ToString());
                if (validation.IsOk)
                {
                    // Pads the reason to at least two characters. For example, "5" becomes "05",
                    // and "38" stays "38".
                    data.idMotivoCancelacionTarjeta = data.idMotivoCancelacionTarjeta.PadLeft(2, '0');
                    // The comparison is numeric, so "38" and "038" both match and are replaced
                    // with "01". Any other reason is sent as padded.
                    if (Convert.ToInt32(data.idMotivoCancelacionTarjeta) == 38)
                    {
                        data.idMotivoCancelacionTarjeta = "01";
                    }

                    
                    MqEventLog.LogInformation("After ValidateRequest" + data.ToString());
                    // A new CancellationCardRequest is built from the normalized data, so it
                    // carries the replaced reason.
                    cancel = CancelCard(new CancellationCardRequest(data));

                    // Same numeric success test as ReportLostCard. Only a code that converts to 0
                    // leads on to repositioning.
                    if (Convert.ToInt32(cancel.RespuestaWsCCCancelacionTarjeta.Resultado) == Convert.ToInt32("0000"))
                    {
                        RepositioningCardRequest request = new RepositioningCardRequest();
                        request.numeroDeCuenta = data.numeroDeCuenta;
                        // Calls the private overload with just the account number. That overload
                        // makes its own session check and "99" retry.
                        result = RepositioningCard(request);
                    }
                    else
                    {
                        result = new RepositionCardResponse()
                        {
                            RespuestaWsCCReposicionTarjeta = new RespuestaWsCCReposicionTarjeta()
                            {
                                Resultado = cancel.RespuestaWsCCCancelacionTarjeta.Resultado,
                                MensajeResultado = cancel.RespuestaWsCCCancelacionTarjeta.MensajeResultado
                            }
                        };
                    }


                }
                else
                {
                    // A validation failure returns "01" with the messages and also logs them,
                    // since this method does not log the final result on other paths.
                    result = new RepositionCardResponse()
                    {
                        RespuestaWsCCReposicionTarjeta = new RespuestaWsCCReposicionTarjeta()
                        {
                            Resultado = "01",
                            MensajeResultado = validation.Messages
                        }
                    };
                    MqEventLog.LogInformation(validation.Messages);
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Posts the lost-card request body straight to wsCCReposicionTarjeta without cancelling
        /// the card first.
        /// </summary>
        [OperationContract]
        [WebInvoke(ResponseFormat = WebMessageFormat.Json, RequestFormat = WebMessageFormat.Json, UriTemplate = "SoloReposicionTarjeta")]
        public RepositionCardResponse OnlyRepositioningCard(ReportLostCardRequest data)
        {

            RepositionCardResponse result = null;
            try
            {
                MqEventLog.LogInformation("SoloReposicionTarjeta");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<ReportLostCardRequest, RepositionCardResponse>(ServiceResource.BaseURL,
                        ServiceResource.wsCCReposicionTarjeta,
                        data, true);
                    // One retry on "99", as in the other relays.
                    if (result.RespuestaWsCCReposicionTarjeta.Resultado == "99")
                    {
                        result = RetryCall<ReportLostCardRequest, RepositionCardResponse>(data, ServiceResource.wsCCReposicionTarjeta);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Makes the single retry used by every relay. It forces a new session and posts the same
        /// data to the same resource under BaseURL.
        /// </summary>
        private R RetryCall<T, R>(T data, string serviceResource)
        {
            // The bool returned by ValidateSession(SessionStatus.Create) is ignored, so the post
            // runs even if session creation reports false. Its reply is returned without any
            // further "99" check.
            _serviceCaller.ValidateSession(SessionStatus.Create);
            return _serviceCaller.GetPostResponse<T, R>(ServiceResource.BaseURL,
                            serviceResource,
                            data, true);
        }


        /// <summary>
        /// Sends the PIN disable request that OrderNIP needs before ordering. It takes the same
        /// OrderNIPRequest object that is later used for the order.
        /// </summary>
        private DisableNIPResponse DisableNIP(OrderNIPRequest data)
        {
            // Starts as an empty DisableNIPResponse rather than null, so an empty object is
            // returned when ValidateSession returns false.
            DisableNIPResponse result = new DisableNIPResponse();

            try
            {
                MqEventLog.LogInformation("DisableNIP");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                    result = _serviceCaller.GetPostResponse<OrderNIPRequest, DisableNIPResponse>(ServiceResource.BaseURL,
                                    ServiceResource.wsCCDeshabilitarNIP,
                                    data, true);
                    // A "99" reply here is retried once before the result goes back to OrderNIP.
                    if (result.RespuestaWsCCDeshabilitarNIP.Resultado == "99")
                    {
                        result = RetryCall<OrderNIPRequest, DisableNIPResponse>(data, ServiceResource.wsCCDeshabilitarNIP);
                    }
                }
                MqEventLog.LogInformation(result.ToString());
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Validates a cancellation request and relays it to wsCCCancelacionTarjeta. It is used by
        /// both ReportLostCard and the public RepositioningCard.
        /// </summary>
        private CancellationCardResponse CancelCard(CancellationCardRequest data)
        {

            ValidationResult validation = null;
            CancellationCardResponse result = null;
            try
            {
                // Validation runs before logging. On failure the local reply uses "01" with the
                // validation messages.
                validation = data.ValidateRequest();
                MqEventLog.LogInformation("CancelacionTarjeta");
                MqEventLog.LogInformation(data.ToString());

                if (validation.IsOk)
                {
                    if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                    {
                        result = _serviceCaller.GetPostResponse<CancellationCardRequest, CancellationCardResponse>(ServiceResource.BaseURL,
                            ServiceResource.wsCCCancelacionTarjeta,
                            data, true);
                        if (result.RespuestaWsCCCancelacionTarjeta.Resultado == "99")
                        {
                            result = RetryCall<CancellationCardRequest, CancellationCardResponse>(data, ServiceResource.wsCCCancelacionTarjeta);
                        }
                    }
                }
                else
                {
                    result = new CancellationCardResponse()
                    {
                        RespuestaWsCCCancelacionTarjeta = new RespuestaWsCCCancelacionTarjeta()
                        {
                            Resultado = "01",
                            MensajeResultado = validation.Messages
                        }
                    };
                }




                // result stays null when ValidateSession returns false, so logging is skipped. The
                // callers then read RespuestaWsCCCancelacionTarjeta on that null result.
                if (result != null)
                {
                    MqEventLog.LogInformation("CancelacionTarjeta: " + result.ToString());
                }

            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Relays a reposition request that carries only an account number. Overload resolution
        /// picks this private method whenever the argument is a RepositioningCardRequest.
        /// </summary>
        private RepositionCardResponse RepositioningCard(RepositioningCardRequest data)
        {
            RepositionCardResponse result = null;

            try
            {
                MqEventLog.LogInformation("ReposicionTarjeta");
                MqEventLog.LogInformation(data.ToString());
                if (_serviceCaller.ValidateSession(SessionStatus.Reload))
                {
                     result = _serviceCaller.GetPostResponse<RepositioningCardRequest, RepositionCardResponse>(ServiceResource.BaseURL,
                            ServiceResource.wsCCReposicionTarjeta,
                            data, true);
                     // Retries once on "99" using the same minimal request.
                     if (result.RespuestaWsCCReposicionTarjeta.Resultado == "99")
                     {
                         result = RetryCall<RepositioningCardRequest, RepositionCardResponse>(data, ServiceResource.wsCCReposicionTarjeta);
                     }
                }


                // Logs only when a reply exists. A false session check leaves result null, and
                // that null is what the caller receives.
                if (result != null)
                {
                    MqEventLog.LogInformation("ReposicionTarjeta: " + result.ToString());
                }
            }
            catch (Exception ex)
            {
                MqEventLog.LogInformation(ex.Message);
                throw;
            }

            return result;
        }

    }
}
