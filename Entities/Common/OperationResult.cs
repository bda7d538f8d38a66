/*
 * Outcome envelope: a Result flag plus ErrorCodes, with the generic subclass adding a typed Data
 * payload.
 */
using System.Collections.Generic;

namespace Entities.Common
{
    public class OperationResult<T>:OperationResult
    {
        public T Data { get; set; }

    }

    public class OperationResult
    {
        public virtual bool Result { get; set; }

        public virtual IEnumerable<ErrorCode> ErrorCodes { get; set; }
    }
}
