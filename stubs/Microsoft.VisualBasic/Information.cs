// Stand-in for the Visual Basic runtime members that Mono lacks (Information, CompilerServices.Versioned and
// Conversion): the NuGet Microsoft.VisualBasic package does not have them.
using System;
using System.Globalization;

namespace Microsoft.VisualBasic
{
    public static class Information
    {
        public static int UBound(Array Array, int Rank = 1)
        {
            if (Array == null)
                throw new ArgumentNullException("Array");
            if (Rank < 1 || Rank > Array.Rank)
                throw new RankException("Argument 'Rank' is not a valid dimension of the array.");
            return Array.GetUpperBound(Rank - 1);
        }

        // True for numbers, and for strings and characters that read as a number (also &H hex).
        public static bool IsNumeric(object Expression)
        {
            IConvertible value = Expression as IConvertible;
            if (value == null)
                return false;
            TypeCode code = value.GetTypeCode();
            if (code != TypeCode.String && code != TypeCode.Char)
                return code == TypeCode.Boolean || (code >= TypeCode.SByte && code <= TypeCode.Decimal);
            string text = value.ToString(CultureInfo.CurrentCulture).Trim();
            long hex;
            if (text.StartsWith("&H", StringComparison.OrdinalIgnoreCase))
                return long.TryParse(text.Substring(2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out hex);
            double number;
            return double.TryParse(text, NumberStyles.Any, CultureInfo.CurrentCulture, out number);
        }
    }

    public static class Conversion
    {
        public static double Int(double Number)
        {
            return Math.Floor(Number);
        }
    }
}

namespace Microsoft.VisualBasic.CompilerServices
{
    public static class Versioned
    {
        public static bool IsNumeric(object Expression)
        {
            return Information.IsNumeric(Expression);
        }
    }
}
