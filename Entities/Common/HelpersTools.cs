/*
 * Extension helpers that wrap a value in a one-item sequence, used to build single ErrorCode
 * lists.
 */
using System.Collections.Generic;

namespace Entities.Common
{
    public static class HelpersTools
    {
        /// <summary>
        /// Deferred: nothing runs until the sequence is enumerated.
        /// </summary>
        public static IEnumerable<T> ToAtom<T>(this T element)
        {
            yield return element;
        }

        /// <summary>
        /// Key and KeyName stay null; only the message and category are set.
        /// </summary>
        public static IEnumerable<ErrorCode> GetErrorCode(this ErrorId errorId, string message)
        {
            return new ErrorCode
            {
                ErrorMessage = message,
                ErrorId = errorId
            }.ToAtom();
        }

        public static bool IsNull(Entity entity)
        {
            bool isNull = true;
            if (entity == null)
            {
                isNull = true;
            }
            else 
            {
                isNull = false;
            }


            return isNull;
        }
    }
}
