using System;

namespace MqUtilsNET
{
    /// <summary>
    /// Exception of the Census .NET parts; Wrap keeps the original as the inner exception.
    /// </summary>
    public class MqException : Exception
    {
        public MqException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public static MqException Wrap(Exception ex)
        {
            // An MqException is returned as it is, so wrapping twice never nests.
            return ex as MqException ?? new MqException(ex.Message, ex);
        }
    }
}
