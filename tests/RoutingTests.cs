/*
 * Exercises the Routing service and the Router token requests against a local bank server started
 * from a temporary copy of bank.json, then reads that file back to see what each call changed. The
 * constructor restores the process's own configuration before reading the bank URL from
 * AppSettings, and it opens a session through RESTServiceCaller before any test runs. Each test
 * gets a fresh data file and its own server, which Dispose closes and deletes. Data and CardData
 * reread the file on every call, so they always show the bank's latest writes.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using CallerElbetixService;
using ElbetixBank;
using Newtonsoft.Json.Linq;
using ProxyElbetix.Entities;
using RoutingServiceElbetix;
using Xunit;

namespace Census.Tests
{
    public class RoutingTests : IDisposable
    {
        private const string Card = "4152313412345678";
        private const string BlockedCard = "4152313498765432";
        /// <summary>
        /// The temporary file the bank server reads and writes. Tests inspect it only through Data
        /// and CardData.
        /// </summary>
        private readonly string _data = Path.GetTempFileName();
        private readonly HttpListener _bank;
        private readonly Routing _routing = new Routing();

        public RoutingTests()
        {
            // Runs first so that the AppSettings reads below see App.config.
            TestServer.UseOwnConfiguration();
            // Overwrites the empty temporary file with the fixture data. The true argument allows
            // replacing a file that already exists.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bank.json"), _data, true);
            _bank = Bank.Start(ConfigurationManager.AppSettings["ElbetixBaseURL"], _data);
            new RESTServiceCaller().ValidateSession(SessionStatus.Create);
        }

        public void Dispose()
        {
            _bank.Close();
            File.Delete(_data);
        }

        private JObject Data()
        {
            return JObject.Parse(File.ReadAllText(_data));
        }

        private JToken CardData(string number)
        {
            // Throws if no card has that number, which also fails the test.
            return Data()["cards"].First(c => (string)c["numeroDeTarjeta"] == number);
        }

        [Fact]
        public void RouterFetchesTokensTheBankIssued()
        {
            Router router = new Router();
            // The four request styles must each return JSON whose token the bank has recorded in
            // its tokens map.
            string[] answers = { router.GetToken(), router.GetTokenByFactory(), router.GetTokenByWebClient(), router.GetTokenByRestSharp() };
            foreach (string answer in answers)
            {
                Assert.NotNull(Data()["tokens"][(string)JObject.Parse(answer)["token"]]);
            }
        }

        [Fact]
        public void RoutingRelaysToTheBank()
        {
            // Each routed call must give the answer stored in the bank data, and BlockCard must
            // also change the blocked card's status in the file.
            Assert.Equal(15230.75m, _routing.GetBalanceShaftAccount(new BalanceShaftAccountRequest { numeroDeCuenta = "0012345678" }).RespuestaWsCCConsultaSaldoCuentaEje.saldo);
            Assert.Equal("0003", _routing.ValidateCustomerAnswer(new ValidateAnswerRequest { numeroCliente = "100200", respuesta = "Gato" }).RespuestaWsCCValidaRespuestaPreguntaSecreta.Resultado);
            Assert.Equal("María López Ruiz", _routing.GetGeneralCustomerInfo(new GetGeneralCustomerInfoRequest { numeroCliente = "100200" }).RespuestaWsCCInformacionCliente.Nombre);
            Assert.Equal("0004", _routing.BlockCard(new BlockCardRequest { numeroDeTarjeta = BlockedCard, idMotivoBloqueoDesbloqueoTarjeta = "01" }).RespuestaWsCCBloqueoTarjeta.Resultado);
            Assert.Equal("Bloqueada", (string)CardData(BlockedCard)["estatus"]);
            // ConvertUDIs takes the amount as a string and returns a double, which is compared to
            // six decimal places.
            Assert.Equal(1000 / 8.1245, _routing.ConvertUDIs("1000"), 6);
            Assert.Equal("38", _routing.GetReasonsCancellationCard(new ReasonCancellationRequest()).RespuestaWsCCMotivoCancelacionTarjeta.motivos[1].id);
            // Reporting a lost card by account number cancels the account's card, and the
            // replacement card number in the response is stored as inactive.
            RepositionCardResponse reposition = _routing.ReportLostCard(new ReportLostCardRequest { numeroDeCuenta = "0012345678" });
            Assert.Equal("Cancelada", (string)CardData(Card)["estatus"]);
            Assert.Equal("Inactiva", (string)CardData(reposition.RespuestaWsCCReposicionTarjeta.numeroDeTarjeta)["estatus"]);
        }

        [Fact]
        public void InvalidRequestIsAnsweredWithoutTheBank()
        {
            // A three-digit card number fails validation with result 0001, and the message names
            // the 16-digit rule.
            AuthPhaseOne result = _routing.AuthPhaseOne(new AuthPhaseOneRequest { numeroDeTarjeta = "123" });
            Assert.Equal("0001", result.RespuestaWsCCAutenticacionFaseUno.Resultado);
            Assert.Contains("16 dígitos", result.RespuestaWsCCAutenticacionFaseUno.MensajeResultado);
        }

        [Fact]
        public void ExpiredTokenIsRenewedAndTheCallRetriedOnce()
        {
            // Every stored token gets an expiry one minute in the past, so the first bank call
            // meets an expired token.
            JObject data = Data();
            foreach (JProperty token in ((JObject)data["tokens"]).Properties())
            {
                token.Value = DateTime.UtcNow.AddMinutes(-1);
            }
            File.WriteAllText(_data, data.ToString());
            AccountBalanceResponse result = _routing.GetBalanceShaftAccount(new BalanceShaftAccountRequest { numeroDeCuenta = "0012345678" });
            Assert.Equal("0000", result.RespuestaWsCCConsultaSaldoCuentaEje.Resultado);
            // Exactly one new token appears, which shows the token was renewed only once.
            Assert.Equal(((JObject)data["tokens"]).Count + 1, ((JObject)Data()["tokens"]).Count);
        }

        [Fact]
        public void EmptyBlockReasonIsRefused()
        {
            // An empty reason is refused with result 01, and the card keeps its Activa status.
            BlockCardResponse result = _routing.BlockCard(new BlockCardRequest { numeroDeTarjeta = Card, idMotivoBloqueoDesbloqueoTarjeta = "" });
            Assert.Equal("01", result.RespuestaWsCCBloqueoTarjeta.Resultado);
            Assert.Equal("Activa", (string)CardData(Card)["estatus"]);
        }

        [Fact]
        public void OneCharacterBlockReasonIsPadded()
        {
            // The request object itself is changed: the reason is padded to two characters, and
            // that padded value reaches the bank.
            BlockCardRequest request = new BlockCardRequest { numeroDeTarjeta = Card, idMotivoBloqueoDesbloqueoTarjeta = "2" };
            Assert.Equal("0000", _routing.BlockCard(request).RespuestaWsCCBloqueoTarjeta.Resultado);
            Assert.Equal("02", request.idMotivoBloqueoDesbloqueoTarjeta);
            Assert.Equal("02", (string)CardData(Card)["motivo"]);
        }

        [Fact]
        public void CardCancellationFailuresReachTheClient()
        {
            // Once the listener stops, every bank call fails to connect, and both
            // card-cancellation calls must let the WebException reach the caller.
            _bank.Stop();
            Assert.Throws<WebException>(() => _routing.ReportLostCard(new ReportLostCardRequest { numeroDeCuenta = "0012345678" }));
            Assert.Throws<WebException>(() => _routing.RepositioningCard(new CancellRepositionCardRequest { numeroDeCuenta = "0012345678", idMotivoCancelacionTarjeta = "38" }));
        }

        [Fact]
        public void RefusedTokenRequestReportsTheRefusal()
        {
            const string refusal = "{\"error\":\"Credenciales no válidas\"}";
            // A separate listener on the configured token URL answers exactly two requests with
            // 401 and a JSON body.
            using (HttpListener tokenService = new HttpListener())
            {
                tokenService.Prefixes.Add(ConfigurationManager.AppSettings["ElbetixTokenURL"] + "/");
                tokenService.Start();
                Task.Run(() =>
                {
                    // One request for GetToken and one for ValidateSession. A third request would
                    // get no answer.
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerResponse response = tokenService.GetContext().Response;
                        response.StatusCode = 401;
                        response.OutputStream.Write(Encoding.UTF8.GetBytes(refusal), 0, Encoding.UTF8.GetByteCount(refusal));
                        response.Close();
                    }
                });
                // GetToken returns the refusal body as its result, while ValidateSession throws a
                // WebException whose message is that body.
                Assert.Equal(refusal, new Router().GetToken());
                Assert.Equal(refusal, Assert.Throws<WebException>(() => new RESTServiceCaller().ValidateSession(SessionStatus.Create)).Message);
            }
        }

        [Fact]
        public void OrderNIPStopsWhenDisablingFails()
        {
            // Disabling this card fails, so OrderNIP answers 0004 and the card's NIP delivery
            // field still reads Entregado.
            OrderNIPResponse result = _routing.OrderNIP(new OrderNIPRequest { numeroDeTarjeta = BlockedCard });
            Assert.Equal("0004", result.RespuestaWsCCOrdenarNIP.Resultado);
            Assert.Equal("Entregado", (string)CardData(BlockedCard)["envioNIP"]);
        }
    }
}
