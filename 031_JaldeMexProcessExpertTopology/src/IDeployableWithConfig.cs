using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Holds Deployable entities which are configurable
    /// </summary>
    [Persistible]
    public interface IDeployableWithConfig
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is pending config change to deploy.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is pending config change to deploy; otherwise, <c>false</c>.
        /// </value>
        bool IsPendingConfigChangeToDeploy { get; set; }

        /// <summary>
        /// Clears the entity's configuration changes file.
        /// </summary>
        void ClearConfigurationChangesFile();
        
        /// <summary>
        /// Get the path of the file holding the entity's configuration changes.
        /// </summary>
        /// <returns>The deployable file</returns>
        string GetConfigurationChangesFile();

        /// <summary>
        /// Gets or sets a value indicating whether this instance is pending configuration changes on update.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is pending configuration changes on update the application; otherwise, <c>false</c>.
        /// </value>
        bool IsPendingChangesOnUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is configuration changes built in Update.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is configuration changes built in update; otherwise, <c>false</c>.
        /// </value>
        bool IsConfigChangesInUpdateBuilt { get; set; }

        /// <summary>
        /// Gets or sets the deleted configuration items list.
        /// </summary>
        /// <value>
        /// The deleted configuration items list.
        /// </value>
        IList<string> DeletedConfigurationItems { get; set; }

        /// <summary>
        /// Clears the deleted configuration item details.
        /// </summary>
        void ClearDeletedConfigurationItemDetails();
    }
}
