/*
 * Tells whether an object's class or any of its base classes is built from an open generic
 * definition. For example, typeof(List<>) matches a List<int> or a subclass of it; interfaces are
 * not searched, and null gives false.
 */
using System;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class GenericTypeCheckHelper
    {
        public static bool IsInstanceOfGenericType(Type genericType, object instance)
        {
            if (instance == null)
            {
                return false;
            }

            Type type = instance.GetType();
            while (type != null)
            {
                if (type.IsGenericType && (type.GetGenericTypeDefinition() == genericType))
                {
                    return true;
                }

                type = type.BaseType;
            }
            return false;
        }        
    }
}
