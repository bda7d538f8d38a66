// Stand-in for the Visual Basic runtime (Microsoft.VisualBasic.dll, which Mono does not ship): the members MqPop calls.
using System;
using System.Globalization;

namespace Microsoft.VisualBasic
{
    public static class Strings
    {
        public static int Len(string expression)
        {
            return expression == null ? 0 : expression.Length;
        }
    }

    public static class Information
    {
        public static int UBound(Array array, int rank = 1)
        {
            return array.GetUpperBound(rank - 1);
        }

        /// <summary>
        /// The line number of the last error: C# code has no numbered lines, so always 0.
        /// </summary>
        public static int Erl()
        {
            return 0;
        }
    }
}

namespace Microsoft.VisualBasic.CompilerServices
{
    public static class Conversions
    {
        public static string ToString(object value)
        {
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public static int ToInteger(object value)
        {
            return Convert.ToInt32(value, CultureInfo.CurrentCulture);
        }

        public static long ToLong(object value)
        {
            return Convert.ToInt64(value, CultureInfo.CurrentCulture);
        }
    }
}
