/*
 * Shapes of the bank's JSON answers, filled by Newtonsoft.Json. Each outer Dto holds one object
 * under a property named after its answer key, and that object derives from Respuesta, which
 * carries the result code and message. Because of this, property names must stay equal to the JSON
 * keys. A few types reshape data after deserialization: PrepareResponse masks a card number or
 * sorts transactions newest first, and GetFullName joins the name parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ProxyElbetix.Entities
{
    public class Respuesta : Dto
    {
        public string Resultado { get; set; }
        public string MensajeResultado { get; set; }
    }

    /// <summary>
    /// Not a Dto, so its ToString is the default type name and not JSON.
    /// </summary>
    public class Motivo
    {
        public string id { get; set; }
        public string descripcion { get; set; }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////

    #region Responses

    public class AuthPhaseOne : Dto
    {
        public RespuestaWsCCAutenticacionFaseUno RespuestaWsCCAutenticacionFaseUno { get; set; }
    }

    public class RespuestaWsCCAutenticacionFaseUno : Respuesta
    {
        public string numeroCliente { get; set; }
    }

    public class AuthQuestionsResponse : Dto
    {
        public RespuestaWsCCObtenerPreguntasAutenticacion RespuestaWsCCObtenerPreguntasAutenticacion { get; set; }
    }

    public class RespuestaWsCCObtenerPreguntasAutenticacion : Respuesta
    {
        public string pregunta { get; set; }
    }

    public class CustomerInfoResponse : Dto
    {
        public RespuestaWsCCObtieneInformacionCliente RespuestaWsCCObtieneInformacionCliente { get; set; }
    }

    public class RespuestaWsCCObtieneInformacionCliente : Respuesta
    {
        public string telefono { get; set; }
        public string correo { get; set; }
    }

    public class ValidateAnswerResponse : Dto
    {
        public RespuestaWsCCValidaRespuestaPreguntaSecreta RespuestaWsCCValidaRespuestaPreguntaSecreta { get; set; }
    }

    public class RespuestaWsCCValidaRespuestaPreguntaSecreta : Respuesta
    {
        public string Valida { get; set; }
    }

    public class GeneralInfoResponse : Dto
    {
        public RespuestaWsCCInformacionCliente RespuestaWsCCInformacionCliente { get; set; }
    }

    public class RespuestaWsCCInformacionCliente : Respuesta
    {
        public string Nombre { get; set; }
        public string ApellidoPaterno { get; set; }
        public string ApellidoMaterno { get; set; }
        public string EstatusCliente { get; set; }

        public string GetFullName()
        {
            // Empty and null parts are skipped, so no double spaces appear. For example, Nombre
            // "A", ApellidoPaterno null and ApellidoMaterno "C" give "A C", and all parts empty
            // gives "".
            return String.Join(" ", new[] { Nombre, ApellidoPaterno, ApellidoMaterno }.Where(n => !String.IsNullOrEmpty(n)));
        }
    }

    public class AccountBalanceResponse : Dto
    {
        public RespuestaWsCCConsultaSaldoCuentaEje RespuestaWsCCConsultaSaldoCuentaEje { get; set; }
    }

    public class RespuestaWsCCConsultaSaldoCuentaEje : Respuesta
    {
        /// <summary>
        /// A JSON number, or a numeric string, is read into decimal so amounts stay exact. A
        /// missing key leaves 0.
        /// </summary>
        public decimal saldo { get; set; }
    }

    public class CustomerInfoProductsResponse : Dto
    {
        public RespuestaWsCCObtieneInformacionProductosCliente RespuestaWsCCObtieneInformacionProductosCliente { get; set; }
    }

    public class RespuestaWsCCObtieneInformacionProductosCliente : Respuesta
    {
        /// <summary>
        /// Stays null when the answer has no cuentas key.
        /// </summary>
        public List<string> cuentas { get; set; }
    }

    public class AccountInfoResponse : Dto
    {
        public RespuestaWsCCConsultaInformacionCuentaEje RespuestaWsCCConsultaInformacionCuentaEje { get; set; }
    }

    public class RespuestaWsCCConsultaInformacionCuentaEje : Respuesta
    {
        public string numeroDeCuenta { get; set; }
        public string numeroDeTarjeta { get; set; }
        public decimal saldo { get; set; }

        /// <summary>
        /// Masks all but the last four characters, so "1234567812345678" becomes twelve '*'
        /// followed by "5678". Null, empty, or four-or-fewer characters are left as they are. A
        /// second call gives the same text because the last four characters are kept.
        /// </summary>
        public void PrepareResponse()
        {
            if (!String.IsNullOrEmpty(numeroDeTarjeta) && numeroDeTarjeta.Length > 4)
            {
                numeroDeTarjeta = new string('*', numeroDeTarjeta.Length - 4) + numeroDeTarjeta.Substring(numeroDeTarjeta.Length - 4);
            }
        }
    }

    public class TransactionsResponse : Dto
    {
        public RespuestaWsCCConsultaTransacciones RespuestaWsCCConsultaTransacciones { get; set; }
    }

    public class RespuestaWsCCConsultaTransacciones : Respuesta
    {
        public Transacciones Transacciones { get; set; }
    }

    public class Transacciones
    {
        public List<TransaccionesCollection> TransaccionesCollection { get; set; }

        /// <summary>
        /// A missing collection becomes an empty list, so after this call callers can iterate it
        /// even when the bank sent none.
        /// </summary>
        public void PrepareResponse()
        {
            // Sorts fecha as text using the default culture-aware string comparer, which matches
            // date order only for year-first forms such as yyyy-MM-dd. Null dates end up last.
            TransaccionesCollection = (TransaccionesCollection ?? new List<TransaccionesCollection>()).OrderByDescending(t => t.fecha).ToList();
        }
    }

    public class TransaccionesCollection
    {
        public string fecha { get; set; }
        public string descripcion { get; set; }
        public decimal importe { get; set; }
    }

    public class ActivationCardResponse : Dto
    {
        /// <summary>
        /// Activation carries no extra fields, so the plain Respuesta is used.
        /// </summary>
        public Respuesta RespuestaWsCCActivacionTarjeta { get; set; }
    }

    public class ReasonBlockUnBlockResponse : Dto
    {
        /// <summary>
        /// RespuestaMotivos is shared with ReasonCancellationResponse; only the wrapping key
        /// differs.
        /// </summary>
        public RespuestaMotivos RespuestaWsCCMotivoBloqueoDesbloqueoTarjeta { get; set; }
    }

    public class RespuestaMotivos : Respuesta
    {
        public List<Motivo> motivos { get; set; }
    }

    public class BlockCardResponse : Dto
    {
        public RespuestaWsCCBloqueoTarjeta RespuestaWsCCBloqueoTarjeta { get; set; }
    }

    public class RespuestaWsCCBloqueoTarjeta : Respuesta
    {
    }

    public class UnBlockCardResponse : Dto
    {
        public RespuestaWsCCDesbloqueoTarjeta RespuestaWsCCDesbloqueoTarjeta { get; set; }
    }

    public class RespuestaWsCCDesbloqueoTarjeta : Respuesta
    {
    }

    public class CheckPINShipmentResponse : Dto
    {
        /// <summary>
        /// RespuestaEnvio is shared by PIN and card tracking; only the wrapping key differs.
        /// </summary>
        public RespuestaEnvio RespuestaWsCCConsultaTrackingEnvioPIN { get; set; }
    }

    public class CheckCardShipmentResponse : Dto
    {
        public RespuestaEnvio RespuestaWsCCConsultaTrackingEnvioTarjeta { get; set; }
    }

    public class RespuestaEnvio : Respuesta
    {
        public string estatusEnvio { get; set; }
    }

    public class ReasonCancellationResponse : Dto
    {
        public RespuestaMotivos RespuestaWsCCMotivoCancelacionTarjeta { get; set; }
    }

    public class OrderNIPResponse : Dto
    {
        public RespuestaWsCCOrdenarNIP RespuestaWsCCOrdenarNIP { get; set; }
    }

    public class RespuestaWsCCOrdenarNIP : Respuesta
    {
    }

    public class DisableNIPResponse : Dto
    {
        public Respuesta RespuestaWsCCDeshabilitarNIP { get; set; }
    }

    public class CancellationCardResponse : Dto
    {
        public RespuestaWsCCCancelacionTarjeta RespuestaWsCCCancelacionTarjeta { get; set; }
    }

    public class RespuestaWsCCCancelacionTarjeta : Respuesta
    {
    }

    public class RepositionCardResponse : Dto
    {
        public RespuestaWsCCReposicionTarjeta RespuestaWsCCReposicionTarjeta { get; set; }
    }

    public class RespuestaWsCCReposicionTarjeta : Respuesta
    {
        public string numeroDeTarjeta { get; set; }
    }

    #endregion
}
