/*
 * Categorises errors by layer; WithoutError (zero) is the enum default.
 */
namespace Entities.Common
{
    public enum ErrorId
    {
        WithoutError = 0,

        EntityValidation = 1,

        DataAccess = 2,

        Business = 3,

        Service = 4
    }
}
