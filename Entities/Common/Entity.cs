/*
 * Base type whose subclasses implement Validate to report rule failures.
 */
using Entities.Helpers;

namespace Entities.Common
{
    public abstract class Entity
    {
        public abstract ValidationResult Validate();
    }
}
