using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Class managing usage related services (delete lock)
    /// </summary>
    public static class GenericExtensions
    {
        /// <summary>
        /// Constant intended to label system or custom usage
        /// </summary>
        private const string Usages = "Usages";

        /// <summary>
        /// Cast string to integer
        /// </summary>
        /// <param name="value">Input string</param>
        /// <returns>integer value or 0 on failure</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Types name is required for better code readability.")]
        public static int ToInt(this string value)
        {
            int result;
            // NumberStyles.Number accepts surrounding whitespace, a leading sign and thousands
            // separators, so "1,234" gives 1234. A decimal part is accepted only when it is zero,
            // so "1.50" fails and gives 0.
            if (!int.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                // Null, unparseable and overflowing input all give 0, which cannot be told apart
                // from a real "0".
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Cast string to long
        /// </summary>
        /// <param name="value">Input string</param>
        /// <returns>long value or 0 on failure</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Scope = "member", Justification = "Ok")]
        public static long ToLong(this string value)
        {
            long result;
            if (!long.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                // Null, unparseable and overflowing input all give 0L.
                result = 0L;
            }

            return result;
        }

        /// <summary>
        /// Cast string to integer
        /// </summary>
        /// <param name="value">Input string</param>
        /// <returns>uint value or 0 on failure</returns>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "For better code readability.")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Types name is required for better code readability.")]
        public static uint ToUInt(this string value)
        {
            uint result;
            // Negative numbers fail to parse for uint and give 0, the same as null or overflowing
            // input.
            if (!uint.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result))
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Cast string to bool
        /// </summary>
        /// <param name="value">Input string</param>
        /// <returns>Boolean value, false on failure</returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", Justification = "Types name is required for better code readability.")]
        public static bool ToBool(this string value)
        {
            bool result;
            // bool.TryParse accepts only "true" or "false", ignoring case and surrounding
            // whitespace. "1" or "yes" give false.
            if (!bool.TryParse(value, out result))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Gets the usages registered for an entity
        /// </summary>
        /// <param name="entity">Referrer entity.</param>
        /// <returns>The usage containers referring to the entity</returns>
        public static IEnumerable<UsageContainer> GetUsages(this Entity entity)
        {
            // The query is run by the data provider, matching the referred entity against the
            // single parameter.
            return SvcExecutionContext.Current.DataProvider.Where<UsageContainer>("ReferredEntity = ?", entity);
        }

        /// <summary>
        /// Register an entity usage by an other entity
        /// </summary>
        /// <param name="entity">Referrer entity.</param>
        /// <param name="dependentEntity">Dependent component of the path</param>
        /// <param name="usageDescription">Optional. Describes a specific usage</param>
        /// <returns>The created usage container</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public static UsageContainer RegisterUsage(this Entity entity, Entity dependentEntity, string usageDescription = null)
        {
            // Registration consists only of creating the container; any saving depends on the
            // UsageContainer constructor and the data layer.
            return new UsageContainer(entity, dependentEntity, usageDescription);
        }

        /// <summary>
        /// Unregister an entity usage by an other entity
        /// </summary>
        /// <param name="entity">Referrer entity.</param>
        /// <param name="dependentEntity">Dependent component of the path</param>
        public static void UnregisterUsage(this Entity entity, Entity dependentEntity)
        {
            // Removes only the containers for this exact pair of referred and dependent entities;
            // other usages of the entity stay.
            var usageContainers = SvcExecutionContext.Current.DataProvider.Where<UsageContainer>("ReferredEntity = ? AND DependentEntity = ?", new object[] { entity, dependentEntity });

            foreach (var usableEntity in usageContainers)
            {
                // The deletion lock labelled "Usages" is changed before eviction, in contrast to
                // UnregisterAllUsage, which evicts without touching the lock.
                usableEntity.LockForDeletion(Usages, true);
                usableEntity.Evict();
            }
        }

        /// <summary>
        /// Unregister all entity usage by an other entity
        /// </summary>
        /// <param name="entity">Referrer entity.</param>
        public static void UnregisterAllUsage(this Entity entity)
        {
            // With no registered usages the loop does nothing.
            foreach (var usableEntity in entity.GetUsages())
            {
                usableEntity.Evict();
            }
        }

        /// <summary>
        /// Write attribute
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="writer">The Stream Writer</param>
        /// <param name="name">The name of the data to write on the stream</param>
        /// <param name="value">The value of the data to write on the stream</param>
        public static void WriteAttribute<T>(this IWriter writer, string name, T value)
        {
            // ValueMode.Attribute must match the mode used by ReadAttribute, or the value written
            // cannot be read back.
            writer.Write<T>(name, value, ValueMode.Attribute);
        }

        /// <summary>
        /// Read attribute
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="reader">The Stream Reader</param>
        /// <param name="name">The name of the data to read on the stream</param>
        /// <returns>value corresponding to the name</returns>
        public static T ReadAttribute<T>(this IReader reader, string name)
        {
            return reader.Read<T>(name, ValueMode.Attribute);
        }

        /// <summary>
        /// Write collection by type by explicitly specifing the type on stream
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="writer">The Stream Writer</param>
        /// <param name="name">The name of the data to write on the stream</param>
        /// <param name="value">The value of the data to write on the stream</param>
        public static void WriteCollectionByType<T>(this IWriter writer, string name, T value)
        {
            OptionCollection options = new OptionCollection();
            // IncludeType stores each item's type on the stream; the reader must ask for the same
            // option to rebuild the items.
            options.Add(ItemSpecs.IncludeType);
            writer.Write<T>(name, value, options);
        }

        /// <summary>
        /// Read collection by type by explicitly specifing the type on stream
        /// </summary>
        /// <typeparam name="T">The type</typeparam>
        /// <param name="reader">The Stream Reader</param>
        /// <param name="name">The name of the data to read on the stream</param>
        /// <returns>value corresponding to the name</returns>
        public static T ReadCollectionByType<T>(this IReader reader, string name)
        {
            OptionCollection options = new OptionCollection();
            // Must mirror the options used in WriteCollectionByType.
            options.Add(ItemSpecs.IncludeType);
            return reader.Read<T>(name, options);
        }
    }
}
