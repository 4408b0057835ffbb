using System;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Topology.Commands;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// This interface tells whether a type is configurable or not
    /// </summary>
    public interface IConfigurable
    {
        /// <summary>
        /// Configures the specified file.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <returns>The result of the configuration</returns>
        ConfigurationResult Configure(string file);

        /// <summary>
        /// Gets the configurable content.
        /// </summary>
        /// <returns>A file that contains something that can be configured by this component.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Supression is OK here")]
        System.IO.FileInfo GetConfigurableContent();

        /// <summary>
        /// Gets the last configuration time.
        /// </summary>
        /// <value>The last configuration time.</value>
        DateTime LastConfigurationTime { get; }

        /// <summary>
        /// To set tranaction scope for view lock
        /// </summary>
        /// <param name="purpose">The purpose.</param>
        void AcquireViewLock(string purpose);
        
        /// <summary>
        /// Determines whether [is any equipment locked].
        /// </summary>
        /// <returns>LockDetails containing locking information.</returns>
        FoundationEssentials.DataContracts.LockDetails IsAnyEquipmentLocked();
    }
}
