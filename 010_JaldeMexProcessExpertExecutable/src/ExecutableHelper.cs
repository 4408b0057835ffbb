/*
 * Treats a double as two integers split at its invariant-culture decimal point: the whole part and
 * the digits after the point. Add sums each part separately, carries into the whole part once the
 * digit sum passes 15, and hands both integers to ComposeParts, which rebuilds a double by parsing
 * text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Executable {
    public static class ExecutableHelper {
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Libset", Justification = "Ok")]
        public static int DecPart(double value){
            // ComposeParts(3, 10) yields 3.1, whose text is "3.1", so a lone "1" after the point
            // is read back as 10.
            var spli = value.ToString(CultureInfo.InvariantCulture).Split('.');
            var decPartVal = 0;
            if (spli.Length > 1)
                decPartVal = spli[1] == "1" ? 10 : Convert.ToInt32(spli[1], CultureInfo.InvariantCulture);
            return decPartVal;
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Libset", Justification = "Ok")]
        public static int NumberPart(double value){
            var spli = value.ToString(CultureInfo.InvariantCulture).Split('.');
            var startPartVal = 0;
            if (spli.Length > 0)
                startPartVal = Convert.ToInt32(spli[0], CultureInfo.InvariantCulture);
            return startPartVal;
        }

        public static double Add(double value1, double value2){
            var otherPartValueT = NumberPart(value1) + NumberPart(value2);
            var decPartValueT = DecPart(value1) + DecPart(value2);
            // Example: 1.12 + 2.07 gives whole 3 and digits 19; 19 / 16 carries 1 and 19 % 16
            // leaves 3, so the result is ComposeParts(4, 3) = 4.03.
            if (decPartValueT > 15) {
                otherPartValueT += decPartValueT / 16;
                decPartValueT %= 16;
            }
            return ComposeParts(otherPartValueT, decPartValueT);
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Libset", Justification = "Ok")]
        public static double ComposeParts(int otherPartValue, int decPartValue){
            if (CultureInfo.InvariantCulture.Clone() is CultureInfo localeInfo) {
                localeInfo.NumberFormat.NumberDecimalSeparator = ".";
                // Values below 10 get a leading zero, so 3 becomes ".03", which DecPart reads back
                // as 3 from "03".
                return decPartValue >= 10 ?
                    double.Parse(otherPartValue + "." + decPartValue, localeInfo) :
                    double.Parse(otherPartValue + ".0" + decPartValue, localeInfo);
            }
            return -1;
        }
    }
}
