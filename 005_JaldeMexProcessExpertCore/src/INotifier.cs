/*
 * Exposes an entity's full path and type as read-only strings.
 */
namespace JaldeMex.ProcessExpert.Core
{
    public interface INotifier
    {
        string EntityFullPath { get; }

        /// <summary>
        /// Type of the entity
        /// </summary>
        string EntityType { get; }
    }
}
