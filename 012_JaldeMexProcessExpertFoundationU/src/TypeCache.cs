using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Cache the most used assembly types.
    /// </summary>
    public class TypeCache
    {
        /// <summary>
        /// Process-wide cache from full type names to types, plus the id maps that
        /// SyncEntityTypeIdMap rebuilds.
        /// </summary>
        private static readonly TypeCache Instance = new TypeCache();

        private readonly ConcurrentDictionary<string, Type> cache = new ConcurrentDictionary<string, Type>();
        private Dictionary<short, string> typeIdMap = new Dictionary<short, string>();
        private readonly Dictionary<Type, short> typeMap = new Dictionary<Type, short>();
        private List<Type> dataContractCache = new List<Type>();

        private TypeCache() { }

        public static TypeCache Current
        {
            get { return Instance; }
        }

        public Dictionary<short, string> TypeIdMap
        {
            get { return this.typeIdMap; }
        }

        /// <summary>
        /// Returns a Type object that represents a type name. 
        /// The Type object is either served from the cache, or it is obtained through reflection.
        /// 
        /// This is particularly usefull when instanciating string based references to object graphs,
        /// hard to do without using reflection. With the TypeCache the performance hit of this
        /// is being addressed.
        /// </summary>
        /// <param name="typeFullName">The full name of the type</param>
        public Type GetType(string typeFullName)
        {
            Type type;

            // A lookup that found no type is never cached, so each later call for that name
            // searches the assemblies again.
            cache.TryGetValue(typeFullName, out type);
            if (type != null) return type;

            // The first assembly that knows the name wins, and only that type is added to the
            // cache.
            foreach (var t in AssemblyHelper.Assemblies.Select(asm => asm.GetType(typeFullName)).Where(t => t != null))
            {
                cache.TryAdd(typeFullName, t);
                return t;
            }

            return null;
        }

        /// <summary>
        /// Retrieves the entity type from it's entity typeid.
        /// </summary>
        /// <param name="typeId">The entity typeid</param>
        public Type GetEntityType(short typeId)
        {
            string typeName;
            // An id that is missing or mapped to a blank name gives null.
            TypeIdMap.TryGetValue(typeId, out typeName);

            if (string.IsNullOrWhiteSpace(typeName))
            {
                return null;    
            }

            var type = GetType(typeName);
            return type;
        }

        /// <summary>
        /// Retrieves the typeid for a given type.
        /// </summary>
        /// <param name="type">The type</param>
        public short GetEntityTypeId(Type type)
        {
            // A type with no id gives 0, the default for short.
            short typeId;
            lock (this)
            {
                this.typeMap.TryGetValue(type, out typeId);
            }
            return typeId;
        }

        /// <summary>
        /// Checks whether an entity is a DataContract
        /// </summary>
        /// <param name="entity">The entity</param>
        public bool IsDataContract(object entity)
        {
            if (entity == null) throw new ArgumentNullException("entity");
            lock (this)
            {
                return this.dataContractCache.Contains(entity.GetType());
            }
        }

        /// <summary>
        /// Synchronized the cached entity types with the entity types of the entity core.
        /// </summary>
        public void SyncEntityTypeIdMap(Dictionary<short, string> updatedMap)
        {
            // The readers of typeMap and dataContractCache take the same lock.
            lock (this)
            {
                // The caller's dictionary is kept as it is, so later changes to it show in
                // TypeIdMap without rebuilding typeMap.
                this.typeIdMap = updatedMap;
                this.typeMap.Clear();

                foreach (var map in TypeIdMap)
                {
                    var t = GetType(map.Value);
                    if (t != null)
                    {
                        // Two ids whose names resolve to the same type make Add throw and stop the
                        // rebuild.
                        this.typeMap.Add(t, map.Key);

						if (t.GetCustomAttributes(typeof(DataContractAttribute), false).Length > 0)
						{
                            // This list is not cleared here, so each sync appends its data
                            // contract types to those already held.
                            this.dataContractCache.Add(t);
                        }
                    }

                }

            }
        }
    }
}
