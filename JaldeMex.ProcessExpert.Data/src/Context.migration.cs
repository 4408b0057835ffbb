// What the migration commands (part 015) call on the data layer.
using System;

namespace JaldeMex.ProcessExpert.Data
{
    public partial class Context
    {
        /// <summary>
        /// Commits the pending changes, then forgets the loaded entities, so a long import does
        /// not keep every part it read in memory.
        /// </summary>
        public void CommitAndClear()
        {
            this.Commit();
            this.Clear();
        }
    }

    /// <summary>
    /// Marks an assembly that holds persistable classes (the schema check reads only those).
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class DataAssembly : System.Attribute
    {
    }

    public static partial class Registry
    {
        /// <summary>
        /// Whether instances of the type are kept in the data store: an entity class or interface
        /// below <see cref="Entity"/>; a type that can't be loaded here (a client-only one) is not.
        /// </summary>
        public static bool IsPersistable(Type type)
        {
            try
            {
                return type != typeof(Entity) && typeof(Entity).IsAssignableFrom(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the type is shared by every system: kept in the global database.
        /// </summary>
        public static bool IsShared(Type type)
        {
            return IsGlobal(type);
        }
    }
}
