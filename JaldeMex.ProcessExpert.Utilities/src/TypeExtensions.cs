using System;

namespace JaldeMex.ProcessExpert.Utilities.Extensions
{
    public static class TypeExtensions
    {
        /// <summary>
        /// True when the type is the given class itself or derives from it (IsSubclassOf leaves the
        /// class itself out); for an interface, when the type implements it.
        /// </summary>
        public static bool IsClassOrSubclass(this Type type, Type baseType)
        {
            return type != null && baseType != null && (type == baseType || type.IsSubclassOf(baseType) || (baseType.IsInterface && baseType.IsAssignableFrom(type)));
        }
    }
}
