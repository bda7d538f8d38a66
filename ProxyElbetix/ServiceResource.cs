/*
 * Holds what is needed to reach the bank. BaseURL and TokenURL are read from appSettings on each
 * access and are null when the key is missing. The constants hold the service names as text.
 * SessionResources keeps one static token for the whole process, shared by every caller and
 * thread.
 */
using System.Configuration;

namespace ProxyElbetix
{
    public static class ServiceResource
    {
        public static string BaseURL { get { return ConfigurationManager.AppSettings["ElbetixBaseURL"]; } }
        public static string TokenURL { get { return ConfigurationManager.AppSettings["ElbetixTokenURL"]; } }

        public const string wsCCAutenticacionFaseUno = "wsCCAutenticacionFaseUno";
        public const string wsCCObtenerPreguntasAutenticacion = "wsCCObtenerPreguntasAutenticacion";
        public const string wsCCObtieneInformacionCliente = "wsCCObtieneInformacionCliente";
        public const string wsCCValidaRespuestaPreguntaSecreta = "wsCCValidaRespuestaPreguntaSecreta";
        public const string wsCCInformacionCliente = "wsCCInformacionCliente";
        public const string wsCCConsultaSaldoCuentaEje = "wsCCConsultaSaldoCuentaEje";
        public const string WsCCObtieneInformacionProductosCliente = "wsCCObtieneInformacionProductosCliente";
        public const string wsCCConsultaInformacionCuentaEje = "wsCCConsultaInformacionCuentaEje";
        public const string wsCCConsultaTransacciones = "wsCCConsultaTransacciones";
        public const string wsCCActivacionTarjeta = "wsCCActivacionTarjeta";
        public const string wsCCMotivoBloqueoDesbloqueoTarjeta = "wsCCMotivoBloqueoDesbloqueoTarjeta";
        public const string wsCCBloqueoTarjeta = "wsCCBloqueoTarjeta";
        public const string wsCCDesbloqueoTarjeta = "wsCCDesbloqueoTarjeta";
        public const string wsCCConsultaTrackingEnvioPIN = "wsCCConsultaTrackingEnvioPIN";
        public const string wsCCConsultaTrackingEnvioTarjeta = "wsCCConsultaTrackingEnvioTarjeta";
        public const string wsCCOrdenarNIP = "wsCCOrdenarNIP";
        public const string wsCCDeshabilitarNIP = "wsCCDeshabilitarNIP";
        public const string wsCCCancelacionTarjeta = "wsCCCancelacionTarjeta";
        public const string wsCCMotivoCancelacionTarjeta = "wsCCMotivoCancelacionTarjeta";
        public const string wsCCReposicionTarjeta = "wsCCReposicionTarjeta";
    }

    public static class SessionResources
    {
        /// <summary>
        /// The setter is internal, so only code in this assembly can replace the token; nothing
        /// here tracks when it expires.
        /// </summary>
        public static string Token { get; internal set; }
    }
}
