/*
 * Tolerance-based equality tests for double and float. Two values count as equal when their
 * absolute difference is below a precision that defaults to 0.0001 and can be overridden per call.
 * The float overloads compare against an int.
 */
using System;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// A static class to provide extension methods for double.
    /// </summary>
    public static class DoubleAndFloatExtension
    {
        /// <summary>
        /// Comparison precision to be used for comparing value1 with value2.
        /// </summary>
        private const double precisionValue = 0.0001;

        /// <summary>
        /// A extension method for double to compare equality of a double variable with value specified.
        /// </summary>
        /// <param name="value1">The double variable.</param>
        /// <param name="value2">The value to be compared with.</param>
        /// <param name="precision">The precision of compareson.</param>
        /// <returns>true if variable is equal; false otherwise.</returns>
        public static bool CompareEquals(this double value1, double value2, double precision = precisionValue)
        {
            // Only a difference strictly below the tolerance counts as equal. For example, 1.0 and
            // 1.00005 differ by 0.00005 and compare equal, while 1.0 and 1.001 differ by 0.001 and
            // do not. A NaN operand makes the result false.
            return Math.Abs(value1 - value2) < precision;
        }

        /// <summary>
        /// A extension method for double to compare inequality of a double variable with value specified.
        /// </summary>
        /// <param name="value1">The double variable.</param>
        /// <param name="value2">The value to be compared with.</param>
        /// <param name="precision">The precision of compareson.</param>
        /// <returns>true if variable is not equal; false otherwise.</returns>
        public static bool CompareNotEquals(this double value1, double value2, double precision = precisionValue)
        {
            // Only a difference strictly above the tolerance counts as not equal. A difference
            // exactly equal to precision, or a NaN operand, makes both this and CompareEquals
            // return false.
            return Math.Abs(value1 - value2) > precision;
        }

        /// <summary>
        /// A extension method for float to compare equality of float with value specified.
        /// </summary>
        /// <param name="value1">The float variable.</param>
        /// <param name="value2">The value to be compared with.</param>
        /// <param name="precision">The precision of compareson.</param>
        /// <returns>true if variable is equal; false otherwise.</returns>
        public static bool CompareEquals(this float value1, int value2, double precision = precisionValue)
        {
            // The subtraction runs in float, and Math.Abs(float) returns a float that is widened
            // to double for the test. For example, 2.00003f minus 2 is about 0.00003 and counts as
            // equal.
            return Math.Abs(value1 - value2) < precision;
        }

        /// <summary>
        /// A extension method for float to compare inequality of a float variable with value specified.
        /// </summary>
        /// <param name="value1">The float variable.</param>
        /// <param name="value2">The value to be compared with.</param>
        /// <param name="precision">The precision of compareson.</param>
        /// <returns>true if variable is not equal; false otherwise.</returns>
        public static bool CompareNotEquals(this float value1, int value2, double precision = precisionValue)
        {
            return Math.Abs(value1 - value2) > precision;
        }
    }
}
