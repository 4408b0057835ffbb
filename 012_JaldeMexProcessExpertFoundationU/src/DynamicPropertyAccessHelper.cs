namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Reflection.Emit;

    /// <summary>
    /// This is a helper class for efficiently getting and setting property values on a given object instance using IL emit.
    /// </summary>
    public static class DynamicPropertyAccessHelper
    {
        private static readonly Dictionary<string, GenericGetter> GetterCache = new Dictionary<string, GenericGetter>();
        private static readonly Dictionary<string, GenericSetter> SetterCache = new Dictionary<string, GenericSetter>();

        /// <summary>
        /// Generic getter to hold delegate
        /// </summary>
        /// <param name="target">target on which property is to be fetched</param>
        /// <returns>propert value</returns>
        public delegate object GenericGetter(object target);

        /// <summary>
        /// Generic setter to hold delegate
        /// </summary>
        /// <param name="target">Target on which the property is to be set</param>
        /// <param name="value">Value to be set</param>
        public delegate void GenericSetter(object target, object value);

        /// <summary>
        /// Gets property getter for property on a given object type
        /// </summary>
        /// <param name="objectType">Object whose property is to be accessed</param>
        /// <param name="propName">Property name on object</param>
        /// <param name="nonpublic">Does the property reside in non public?</param>
        /// <returns>Gets the getter delegate</returns>
        /// <exception cref="ArgumentNullException">When object type is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public static DynamicPropertyAccessHelper.GenericGetter GetGetter(Type objectType, string propName, bool nonpublic = false)
        {
            // Fail fast on a null type, because its FullName is needed to build the cache key.
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }

            // The key combines the type's full name and the property name, e.g. "Ns.Pump:Speed".
            // The nonpublic flag is not part of the key, so the first delegate cached for a key is
            // returned later whatever flag is passed.
            var key = objectType.FullName + ":" + propName;
            // The lookup, build and add all run under one lock, so two threads asking for the same
            // key build only one delegate.
            lock (GetterCache)
            {
                if (GetterCache.ContainsKey(key) == false)
                {
                    // This plain GetProperty call finds only public instance or static properties,
                    // whatever nonpublic says. The flag only affects whether a non-public get
                    // accessor is accepted.
                    var propDetails = objectType.GetProperty(propName);
                    if (propDetails == null)
                    {
                        // An unknown property name returns null and caches nothing, so every later
                        // call for that name repeats the reflection lookup.
                        return null;
                    }

                    // CreateGetMethod can return null when there is no usable get accessor. That
                    // null is cached, so later calls return null straight from the cache.
                    var result = CreateGetMethod(propDetails, nonpublic, key, objectType);
                    GetterCache.Add(key, result);
                }

                // This read runs under the same lock, so it never meets another thread's add.
                return GetterCache[key];
            }
        }

        /// <summary>
        /// Creates generic setter delegate
        /// </summary>
        /// <param name="objectType">Object whose property is to be accessed</param>
        /// <param name="propName">Property name on object</param>
        /// <param name="nonpublic">Does the property reside in non public?</param>
        /// <returns>Setter delegate</returns>
        /// <exception cref="ArgumentNullException">When object type is null.</exception>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public static DynamicPropertyAccessHelper.GenericSetter GetSetter(Type objectType, string propName, bool nonpublic = false)
        {
            if (objectType == null)
            {
                throw new ArgumentNullException("objectType");
            }
            
            // The key is built the same way as the getter key, but setters use their own cache, so
            // both can exist for one property.
            var key = objectType.FullName + ":" + propName;
            lock (SetterCache)
            {
                if (SetterCache.ContainsKey(key) == false)
                {
                    // As in GetGetter, this lookup sees only public properties, and a missing
                    // property is not cached.
                    var propDetails = objectType.GetProperty(propName);
                    if (propDetails == null)
                    {
                        return null;
                    }

                    // A null result, from a missing setter or an unmatched Collection constructor,
                    // is cached for this key.
                    var result = CreateSetMethod(propDetails, nonpublic, key, objectType);
                    SetterCache.Add(key, result);
                }

                return SetterCache[key];
            }
        }

        /// <summary>
        /// Builds a delegate that casts the target, converts the value to the property type and
        /// calls the set accessor. The delegate is skipped only when no suitable accessor or
        /// constructor exists.
        /// </summary>
        private static GenericSetter CreateSetMethod(PropertyInfo propertyInfo, bool nonPublic, string key, Type objType)
        {
            var setMethod = propertyInfo.GetSetMethod(nonPublic);

            if (setMethod == null)
            {
                return null;
            }

            var arguments = new[] { typeof(object), typeof(object) };
            // Making the declaring type the owner lets the dynamic method reach non-public
            // accessors of that type.
            var setter = new DynamicMethod(key + "_Set", typeof(void), arguments, propertyInfo.DeclaringType ?? objType);
            var generator = setter.GetILGenerator();

            generator.Emit(OpCodes.Ldarg_0);
            // The object target is cast to the declaring type so that callvirt on the set accessor
            // passes verification.
            generator.Emit(OpCodes.Castclass, propertyInfo.DeclaringType ?? objType);
            generator.Emit(OpCodes.Ldarg_1);
            // Reference-typed values are cast, and value types are unboxed below. Strings and
            // arrays take the cast path too.
            if (propertyInfo.PropertyType.IsClass)
            {
                const string CollectionTypeName = "JaldeMex.ProcessExpert.Data.Collection`1";
                Type[] genericArguments;
                // Collection`1 properties are not assigned directly. Instead a new Collection<T>
                // is built from the value, which must therefore be a List<T> with the same T.
                if (propertyInfo.PropertyType.IsGenericType &&
                    propertyInfo.PropertyType.GetGenericTypeDefinition().FullName == CollectionTypeName)
                {
                    genericArguments = propertyInfo.PropertyType.GetGenericArguments();
                    // The matching constructor must take exactly List<T>. Without one the setter
                    // cannot be built and null is returned.
                    ConstructorInfo ctor = propertyInfo.PropertyType.GetConstructor(new Type[] { typeof(List<>).MakeGenericType(genericArguments) });
                    if (ctor == null)
                    {
                        return null;
                    }

                    generator.Emit(OpCodes.Newobj, ctor);
                }
                else
                {
                    generator.Emit(OpCodes.Castclass, propertyInfo.PropertyType);
                }
            }
            else
            {
                // Unbox.Any fails with an exception at call time if the boxed value is not exactly
                // this value type, or is null for a non-nullable one.
                generator.Emit(OpCodes.Unbox_Any, propertyInfo.PropertyType);
            }

            generator.EmitCall(OpCodes.Callvirt, setMethod, null);
            generator.Emit(OpCodes.Ret);

            return (GenericSetter)setter.CreateDelegate(typeof(GenericSetter));
        }

        /// <summary>
        /// Builds a delegate that casts the target, calls the get accessor and boxes value-type
        /// results, so every result comes back as object.
        /// </summary>
        private static GenericGetter CreateGetMethod(PropertyInfo propertyInfo, bool nonPublic, string key, Type objType)
        {
            var getMethod = propertyInfo.GetGetMethod(nonPublic);
            if (getMethod == null)
            {
                return null;
            }

            var getterArguments = new[] { typeof(object) };
            var getter = new DynamicMethod(key + "_Get", typeof(object), getterArguments, propertyInfo.DeclaringType ?? objType);
            var generator = getter.GetILGenerator();

            generator.DeclareLocal(typeof(object));
            generator.Emit(OpCodes.Ldarg_0);
            generator.Emit(OpCodes.Castclass, propertyInfo.DeclaringType ?? objType);
            generator.EmitCall(OpCodes.Callvirt, getMethod, null);
            // Value-type results must be boxed to fit the object return type. Reference types are
            // returned as they are.
            if (!propertyInfo.PropertyType.IsClass)
            {
                generator.Emit(OpCodes.Box, propertyInfo.PropertyType);
            }

            generator.Emit(OpCodes.Ret);

            return (GenericGetter)getter.CreateDelegate(typeof(GenericGetter));
        }
    }
}
