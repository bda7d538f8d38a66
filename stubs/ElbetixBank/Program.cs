// Stands in for the Elbetix bank back end: its card REST services (wsCC*), its token service (token) and its UDI
// exchange-rate SOAP service (Tramitador_RTImplService). Every answer is computed from a JSON data file of customers,
// accounts and cards, read and written back on each request.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace ElbetixBank
{
    public static class Bank
    {
        private static readonly object _lock = new object();

        public static void Main(string[] args)
        {
            Start(args[0], args[1]);
            Console.WriteLine("Elbetix bank stand-in on " + args[0] + " with " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string prefix, string dataFile)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        ThreadPool.QueueUserWorkItem(state => Handle(context, dataFile));
                    }
                }
                catch (HttpListenerException)
                {
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Handle(HttpListenerContext context, string dataFile)
        {
            string resource = context.Request.Url.AbsolutePath.Trim('/');
            string answer;
            try
            {
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (_lock)
                {
                    JObject data = JObject.Parse(File.ReadAllText(dataFile));
                    answer = Answer(data, resource, body, context.Request.Headers["Authorization"]);
                    File.WriteAllText(dataFile, data.ToString());
                }
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 400;
                answer = ex.Message;
            }
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.ContentType = resource.EndsWith("Service") ? "text/xml; charset=utf-8" : "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private static string Answer(JObject data, string resource, string body, string authorization)
        {
            if (resource == "token")
            {
                string token = Guid.NewGuid().ToString("N");
                data["tokens"][token] = DateTime.UtcNow.AddSeconds((int)data["tokenSeconds"]);
                return new JObject { ["token"] = token, ["expiraEn"] = data["tokenSeconds"] }.ToString();
            }
            if (resource.EndsWith("Tramitador_RTImplService"))
            {
                return "<S:Envelope xmlns:S=\"http://schemas.xmlsoap.org/soap/envelope/\"><S:Body><getUDIsConvRateResponse><return>"
                    + ((decimal)data["udiRate"]).ToString(CultureInfo.InvariantCulture) + "</return></getUDIsConvRateResponse></S:Body></S:Envelope>";
            }
            JToken expiry = data["tokens"][(authorization ?? "").Replace("Bearer ", "")];
            JObject result = expiry == null || (DateTime)expiry < DateTime.UtcNow
                ? Result("99", "Token expirado")
                : Service(data, resource, JObject.Parse(body == "" ? "{}" : body));
            return new JObject { ["Respuesta" + char.ToUpper(resource[0]) + resource.Substring(1)] = result }.ToString();
        }

        private static JObject Service(JObject data, string resource, JObject request)
        {
            JObject card = Find(data, "cards", "numeroDeTarjeta", request);
            JObject account = Find(data, "accounts", "numeroDeCuenta", card ?? request);
            JObject customer = Find(data, "customers", "numeroCliente", account ?? request);
            if (request["numeroDeTarjeta"] != null && card == null) { return Result("0002", "Tarjeta no encontrada"); }
            if (request["numeroDeCuenta"] != null && account == null) { return Result("0002", "Cuenta no encontrada"); }
            if (request["numeroCliente"] != null && customer == null) { return Result("0002", "Cliente no encontrado"); }
            string status = (string)card?["estatus"];
            switch (resource)
            {
                case "wsCCAutenticacionFaseUno":
                    return Result("0000", "OK", new JProperty("numeroCliente", customer["numeroCliente"]));
                case "wsCCObtenerPreguntasAutenticacion":
                    return Result("0000", "OK", new JProperty("pregunta", customer["pregunta"]));
                case "wsCCObtieneInformacionCliente":
                case "wsCCInformacionCliente":
                    return Result("0000", "OK", customer.Properties().Where(p => p.Name != "pregunta" && p.Name != "respuesta").ToArray());
                case "wsCCValidaRespuestaPreguntaSecreta":
                    return String.Equals((string)customer["respuesta"], (string)request["respuesta"], StringComparison.OrdinalIgnoreCase)
                        ? Result("0000", "OK", new JProperty("Valida", "S"))
                        : Result("0003", "Respuesta incorrecta", new JProperty("Valida", "N"));
                case "wsCCConsultaSaldoCuentaEje":
                    return Result("0000", "OK", new JProperty("saldo", account["saldo"]));
                case "wsCCObtieneInformacionProductosCliente":
                    return Result("0000", "OK", new JProperty("cuentas", new JArray(data["accounts"].Where(a => (string)a["numeroCliente"] == (string)customer["numeroCliente"]).Select(a => a["numeroDeCuenta"]))));
                case "wsCCConsultaInformacionCuentaEje":
                    return Result("0000", "OK", new JProperty("numeroDeCuenta", account["numeroDeCuenta"]), new JProperty("saldo", account["saldo"]),
                        new JProperty("numeroDeTarjeta", CardsOf(data, account).FirstOrDefault(c => (string)c["estatus"] == "Activa")?["numeroDeTarjeta"]));
                case "wsCCConsultaTransacciones":
                    return Result("0000", "OK", new JProperty("Transacciones", new JObject(new JProperty("TransaccionesCollection", new JArray(account["transacciones"]
                        .Where(t => String.CompareOrdinal((string)t["fecha"], (string)request["fechaInicio"]) >= 0 && String.CompareOrdinal((string)t["fecha"], (string)request["fechaFin"]) <= 0))))));
                case "wsCCActivacionTarjeta":
                    return Change(card, "Inactiva", "Activa", null);
                case "wsCCMotivoBloqueoDesbloqueoTarjeta":
                    return Result("0000", "OK", new JProperty("motivos", data["motivosBloqueo"]));
                case "wsCCMotivoCancelacionTarjeta":
                    return Result("0000", "OK", new JProperty("motivos", data["motivosCancelacion"]));
                case "wsCCBloqueoTarjeta":
                    return data["motivosBloqueo"].Any(m => (string)m["id"] == (string)request["idMotivoBloqueoDesbloqueoTarjeta"])
                        ? Change(card, "Activa", "Bloqueada", request["idMotivoBloqueoDesbloqueoTarjeta"])
                        : Result("0005", "Motivo de bloqueo no válido");
                case "wsCCDesbloqueoTarjeta":
                    return Change(card, "Bloqueada", "Activa", "");
                case "wsCCConsultaTrackingEnvioPIN":
                    return Result("0000", "OK", new JProperty("estatusEnvio", card["envioNIP"]));
                case "wsCCConsultaTrackingEnvioTarjeta":
                    return Result("0000", "OK", new JProperty("estatusEnvio", card["envioTarjeta"]));
                case "wsCCDeshabilitarNIP":
                case "wsCCOrdenarNIP":
                    if (status != "Activa") { return Result("0004", "La tarjeta está " + status); }
                    card["envioNIP"] = resource == "wsCCOrdenarNIP" ? "Solicitado" : "Deshabilitado";
                    return Result("0000", "OK");
                case "wsCCCancelacionTarjeta":
                    JObject[] cards = CardsOf(data, account).Where(c => (string)c["estatus"] != "Cancelada").ToArray();
                    if (cards.Length == 0) { return Result("0004", "La cuenta no tiene tarjetas vigentes"); }
                    foreach (JObject c in cards) { c["estatus"] = "Cancelada"; c["motivo"] = request["idMotivoCancelacionTarjeta"]; }
                    return Result("0000", "OK");
                case "wsCCReposicionTarjeta":
                    string number = "415231" + (3400000000L + data["cards"].Count()).ToString();
                    ((JArray)data["cards"]).Add(new JObject { ["numeroDeTarjeta"] = number, ["numeroDeCuenta"] = account["numeroDeCuenta"], ["estatus"] = "Inactiva",
                        ["motivo"] = "", ["envioNIP"] = "Solicitado", ["envioTarjeta"] = "Solicitada" });
                    return Result("0000", "OK", new JProperty("numeroDeTarjeta", number));
            }
            return Result("0404", "Servicio no encontrado: " + resource);
        }

        private static JObject Change(JObject card, string from, string to, JToken motivo)
        {
            if ((string)card["estatus"] != from) { return Result("0004", "La tarjeta está " + card["estatus"]); }
            card["estatus"] = to;
            if (motivo != null) { card["motivo"] = motivo; }
            return Result("0000", "OK");
        }

        private static JObject Find(JObject data, string list, string key, JObject owner)
        {
            return (JObject)data[list].FirstOrDefault(e => owner != null && owner[key] != null && (string)e[key] == (string)owner[key]);
        }

        private static JObject[] CardsOf(JObject data, JObject account)
        {
            return data["cards"].Cast<JObject>().Where(c => (string)c["numeroDeCuenta"] == (string)account["numeroDeCuenta"]).ToArray();
        }

        private static JObject Result(string resultado, string mensaje, params JProperty[] fields)
        {
            return new JObject(new JProperty("Resultado", resultado), new JProperty("MensajeResultado", mensaje), fields.Select(f => new JProperty(f)));
        }
    }
}
