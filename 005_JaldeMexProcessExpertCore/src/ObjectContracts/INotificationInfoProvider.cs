namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Identify object implementing this interface as participant in notification 
    /// model.
    /// </summary>
    public interface INotificationInfoProvider
    {
        /// <summary>
        /// Full hierarchy path of entity
        /// </summary>
        string FullPath { get; }

        /// <summary>
        /// Parent folder of the entity
        /// </summary>
        string NotificationEntity { get; }

        /// <summary>
        /// Type of the entity
        /// </summary>
        string EntityType { get; }

        /// <summary>
        /// Localized name of entity type
        /// </summary>
        string NotificationEntityDisplayName { get; }
    }
}
