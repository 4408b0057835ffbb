namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    /// <summary>
    /// Provider class for Natural Ordering of Alpha Numeric String.
    /// String such as "1,2,11" shall be ordered as "1,2,11" insted of being sorted as "1,11,2
    /// The class provides a method to compare two alphanumeric string value and return an int.
    /// A positive "1" return indicates that value1 is grearter than value2
    /// A negative "-1" return indicates that value2 is greater than value1
    /// A "0" return indicates that both value1 and value2 are considered to be equal.
    /// </summary>
    public static class NaturalOrderSort
    {
        /// <summary>
        /// This method compares value1 string and value2 stirng and compares the decimal value of them if both are numeric
        /// It compares if both are strings or an int compared to string.
        /// </summary>
        /// <param name="value1">string1 to be compared.</param>
        /// <param name="value2">string2 to be compared.</param>
        /// <returns>A positive "1" return indicates that value1 is grearter than value2. 
        /// A negative "-1" return indicates that value2 is greater than value1.
        /// A "0" return indicates both values are the same and we cannot interpret an asending or descending.</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        public static int AlphanumericCompare(string value1, string value2)
        {
            // Null values are treated as equal
            if (value1 == null || value2 == null)
            {
                // A null on either side compares equal, even to a non-null string.
                return 0;
            }

            int length1 = value1.Length;
            int length2 = value2.Length;

            // Sets the intitial index for spill over value Read.
            int position1 = 0;
            int position2 = 0;

            // The strings are compared as alternating runs of digits and non-digits. "a2" against
            // "a11" compares "a" with "a", then 2 with 11, so it gives -1.
            while (position1 < length1 && position2 < length2)
            {
                // Moves the value strings one spill over index position.
                char spill_Over_Char1 = value1[position1];
                char spill_Over_Char2 = value2[position2];

                // value strings values read
                char[] limit1 = new char[length1];
                int value1_post = 0;
                // The buffers are sized to the whole string, so unused slots stay '\0' and become
                // part of the strings built below.
                char[] limit2 = new char[length2];
                int value2_post = 0;

                // Reads ahead the value1 string to finish processing any remaining charactor
                do
                {
                    // Reads ahead stepping spills over character to check for digit or alpha.
                    limit1[value1_post++] = spill_Over_Char1;
                    position1++;

                    // Breaks out of loop if spill over character is reaching next string value characters
                    if (position1 >= length1)
                    {
                        break;
                    }

                    spill_Over_Char1 = value1[position1];
                }
                while (char.IsDigit(spill_Over_Char1) == char.IsDigit(limit1[0]));

                // Reads ahead the value2 string to finish processing any remaining charactor
                do
                {
                    // Reads ahead stepping spills over character to check for digit or alpha.
                    limit2[value2_post++] = spill_Over_Char2;
                    position2++;

                    // Breaks out of loop if spill over character is reaching next string value characters
                    if (position2 >= length2)
                    {
                        break;
                    }

                    spill_Over_Char2 = value2[position2];
                }
                while (char.IsDigit(spill_Over_Char2) == char.IsDigit(limit2[0]));

                // Converts values so we campre both the characters in the spill overs.
                string fristValue = new string(limit1);
                string secondValue = new string(limit2);

                int compareToResult;

                // checks if the spill over charactor value is numeric i.e. is a digit then check for decimal value of the string
                // If string is an alphanumeric just campre the value. as comparison token is lost.
                if (char.IsDigit(limit1[0]) && char.IsDigit(limit2[0]))
                {
                    // Two digit runs are compared by numeric value, so "007" and "7" are equal
                    // here.
                    string intFristValue = fristValue.Substring(0, value1_post).TrimStart('0');
                    string intSecondValue = secondValue.Substring(0, value2_post).TrimStart('0');
                    compareToResult = intFristValue.Length != intSecondValue.Length
                        ? intFristValue.Length.CompareTo(intSecondValue.Length)
                        : Math.Sign(string.CompareOrdinal(intFristValue, intSecondValue));
                }
                else
                {
                    // A mixed or alphabetic pair falls back to culture-sensitive string
                    // comparison.
                    compareToResult = fristValue.CompareTo(secondValue);
                }

                if (compareToResult == 0)
                {
                    // Equal runs move on to the next pair of runs.
                    continue;
                }
                else
                {
                    return compareToResult;
                }
            }

            // When one string runs out, the result is the difference in lengths, not ±1. "ab"
            // against "abcd" gives -2.
            return length1 - length2;
        }
    }
}
