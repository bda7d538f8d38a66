/*
 * Gives the proxy its own name for the shared validation result type.
 */
namespace ProxyElbetix.Entities.Helpers
{
    public class ValidationResult : global::Entities.Helpers.ValidationResult
    {
    }
}
