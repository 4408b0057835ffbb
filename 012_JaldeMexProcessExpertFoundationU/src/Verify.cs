/*
 * Throws InvalidOperationException with an invariant-culture formatted message when a condition is
 * false; DebuggerStepThrough keeps the debugger from stepping into it.
 */
using System.Diagnostics;
using System.Globalization;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class Verify
    {
        [DebuggerStepThrough]
        public static void IsTrue(bool expression, string format, params object[] arguments)
        {
           if (!expression)
            {
                throw new System.InvalidOperationException(string.Format(CultureInfo.InvariantCulture, format, arguments));
            }
        }

    }
}
