using System;
using System.Reflection;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// A static class to provide extension methods for Assembly.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// A extension method for Assembly to get list of types defined in assembly.
        /// </summary>
        /// <param name="assembly">The assembly instance to get info.</param>
        /// <returns>List of all types defined within assembly.</returns>
        public static Type[] SafeGetTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException)
            {
                return new Type[] { };
            }
        }
    }
}
