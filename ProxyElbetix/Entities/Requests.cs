/*
 * Request bodies for the bank's card services. Each class is a flat set of string properties that
 * Newtonsoft.Json serializes under the property's own name, so a property's spelling is its JSON
 * key. Some requests check themselves through ValidateRequest, which collects each failed rule as
 * a message in a ValidationResult instead of throwing. TransacctionsRequest can also fill in
 * missing dates through PrepareRequest.
 */
using System;
using Newtonsoft.Json;
using ProxyElbetix.Entities.Helpers;

namespace ProxyElbetix.Entities
{
    public abstract class Dto
    {
        public override string ToString()
        {
            // The type name and the JSON are joined with nothing between them, e.g.
            // CardRequest{"numeroDeTarjeta":"1"}. GetType gives the runtime type, so a subclass
            // prints its own name and all its fields.
            return GetType().Name + JsonConvert.SerializeObject(this);
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////////////

    #region Requests

    public class CardRequest : Dto
    {
        public string numeroDeTarjeta { get; set; }
    }

    public class CustomerRequest : Dto
    {
        public string numeroCliente { get; set; }
    }

    public class AccountRequest : Dto
    {
        public string numeroDeCuenta { get; set; }
    }

    public class CancelRequest : AccountRequest
    {
        public string idMotivoCancelacionTarjeta { get; set; }

        /// <summary>
        /// Virtual so ReportLostCardRequest can relax it. Both checks always run, so an empty
        /// account and a non-numeric reason give two messages.
        /// </summary>
        public virtual ValidationResult ValidateRequest()
        {
            ValidationResult result = new ValidationResult();
            if (String.IsNullOrEmpty(numeroDeCuenta)) { result.WithErrors("El número de cuenta es requerido."); }
            // TryParse fails on null, empty, "abc" or a number beyond Int32 such as "3000000000",
            // while "-1" and " 7 " pass.
            if (!Int32.TryParse(idMotivoCancelacionTarjeta, out _)) { result.WithErrors("El motivo de cancelación debe ser numérico."); }
            return result;
        }
    }

    public class AuthPhaseOneRequest : CardRequest
    {
        public ValidationResult ValidateRequest()
        {
            ValidationResult result = new ValidationResult();
            // Only the length is checked: any sixteen characters pass, and fifteen or seventeen
            // digits fail.
            if (String.IsNullOrEmpty(numeroDeTarjeta) || numeroDeTarjeta.Length != 16) { result.WithErrors("El número de tarjeta debe tener 16 dígitos."); }
            return result;
        }
    }

    public class AuthQuestionsRequest : CustomerRequest
    {
    }

    public class GetCustomerInfoRequest : CustomerRequest
    {
    }

    public class ValidateAnswerRequest : CustomerRequest
    {
        public string respuesta { get; set; }
    }

    public class GetGeneralCustomerInfoRequest : CustomerRequest
    {
    }

    public class BalanceShaftAccountRequest : AccountRequest
    {
    }

    public class CustomerInfoProductsRequest : CustomerRequest
    {
    }

    public class AccountInfoRequest : AccountRequest
    {
    }

    public class TransacctionsRequest : AccountRequest
    {
        public string fechaInicio { get; set; }
        public string fechaFin { get; set; }

        public ValidationResult ValidateRequest()
        {
            ValidationResult result = new ValidationResult();
            if (String.IsNullOrEmpty(numeroDeCuenta)) { result.WithErrors("El número de cuenta es requerido."); }
            return result;
        }

        /// <summary>
        /// The end date is filled first because the start date is derived from it.
        /// </summary>
        public void PrepareRequest()
        {
            if (String.IsNullOrEmpty(fechaFin)) { fechaFin = DateTime.Today.ToString("yyyy-MM-dd"); }
            // Goes one calendar month back, clamped by AddMonths: an end on the 31st gives a start
            // on the last day of a shorter previous month. DateTime.Parse uses the current culture
            // and throws FormatException on text it cannot read.
            if (String.IsNullOrEmpty(fechaInicio)) { fechaInicio = DateTime.Parse(fechaFin).AddMonths(-1).ToString("yyyy-MM-dd"); }
        }
    }

    public class ActivationCardRequest : CardRequest
    {
    }

    public class ReasonBlockUnBlockRequest : Dto
    {
    }

    public class BlockCardRequest : CardRequest
    {
        public string idMotivoBloqueoDesbloqueoTarjeta { get; set; }
    }

    public class UnBlockCardRequest : CardRequest
    {
        public string idMotivoBloqueoDesbloqueoTarjeta { get; set; }
    }

    public class CheckPINShipmentRequest : CardRequest
    {
    }

    public class ReasonCancellationRequest : Dto
    {
    }

    public class OrderNIPRequest : CardRequest
    {
    }

    public class ReportLostCardRequest : CancelRequest
    {
        /// <summary>
        /// Leaves out CancelRequest's numeric reason check, so a lost-card report needs only the
        /// account.
        /// </summary>
        public override ValidationResult ValidateRequest()
        {
            ValidationResult result = new ValidationResult();
            if (String.IsNullOrEmpty(numeroDeCuenta)) { result.WithErrors("El número de cuenta es requerido."); }
            return result;
        }
    }

    public class CancellRepositionCardRequest : CancelRequest
    {
    }

    public class CancellationCardRequest : CancelRequest
    {
        /// <summary>
        /// Copies only the account and the cancellation reason, so any CancelRequest subtype can be
        /// resent as this type.
        /// </summary>
        public CancellationCardRequest(CancelRequest request)
        {
            numeroDeCuenta = request.numeroDeCuenta;
            idMotivoCancelacionTarjeta = request.idMotivoCancelacionTarjeta;
        }
    }

    public class RepositioningCardRequest : AccountRequest
    {
    }

    #endregion
}
