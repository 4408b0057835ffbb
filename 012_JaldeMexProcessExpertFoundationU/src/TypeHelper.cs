/*
 * Reflection helpers for a type: whether it is or implements IEnumerable<T>, and attribute lookup
 * across the class chain that FullHierarchy builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class TypeHelper
    {
        /// <summary>
        /// Determines if a type is an Generic List
        /// </summary>
        public static bool IsGenericList(this Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Matching is by interface name only, so string (IEnumerable<char>) and arrays count
            // as lists.
            return (type.Name == "IEnumerable`1") || (type.GetInterface("IEnumerable`1") != null);
        }

        public static bool HasAttribute(this Type type, Type attribute)
        {
            var hierarchy = type.FullHierarchy();
            var exists = hierarchy.SelectMany(t => t.GetCustomAttributes(attribute, false)).Any();
            return exists;
        }

        public static Stack<Type> FullHierarchy(this Type type)
        {
            var stack = new Stack<Type>();

            // The walk stops before object and the most basic class ends on top of the stack; a
            // null type yields an empty stack, so HasAttribute returns false.
            for (var t = type; t != null && t!= typeof(object); t = t.BaseType)
            {
                stack.Push(t);
            }

            return stack;
        }
    }
}
