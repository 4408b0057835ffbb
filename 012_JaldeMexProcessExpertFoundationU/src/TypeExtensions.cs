/*
 * Reflection helpers: one lists an assembly's types without letting type-load failures escape, the
 * other creates an instance through a three-argument constructor.
 */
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
                // If any type fails to load, the whole result is an empty array, so the types that
                // did load are not returned either.
                return new Type[] { };
            }
        }

        /// <summary>
        /// Creates an object of the type through its constructor taking the three arguments.
        /// </summary>
        public static object GetInstance<T1, T2, T3>(Type type, T1 arg1, T2 arg2, T3 arg3)
        {
            // The generic parameters only shape the call. The constructor is chosen at run time
            // from the actual types of the argument values, and MissingMethodException is thrown
            // when none matches.
            return Activator.CreateInstance(type, arg1, arg2, arg3);
        }
    }
}
