/*
 * Forwards unchanged to MqCenUtils and VNString. IfNull and IfNullL extend object, so they can be
 * called on any value, even a null reference.
 */
namespace MqUtilsNET
{
    /// <summary>
    /// The MqCenUtils and VNString helpers as extension methods.
    /// </summary>
    public static class MqExtensions
    {
        public static string IfNull(this object value)
        {
            return MqCenUtils.IfNull(value);
        }

        public static int IfNullL(this object value)
        {
            return MqCenUtils.IfNullL(value);
        }

        public static string SurroundSingleQuote(this string value)
        {
            return VNString.SurroundSingleQuote(value);
        }
    }
}
