using System.Globalization;
using System.Reflection;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Calls a method by name, as the commands that name the update method of their property do.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Calls the method <paramref name="method"/> of <paramref name="target"/> (public or not)
        /// with <paramref name="arguments"/> and returns what it returns; a missing method throws
        /// MissingMethodException.
        /// </summary>
        public static object Invoke(object target, string method, params object[] arguments)
        {
            const BindingFlags flags = BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            return target.GetType().InvokeMember(method, flags, null, target, arguments, CultureInfo.InvariantCulture);
        }
    }
}
