using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Represents the system settings. 
    /// </summary>
    [DataInterface]
    public interface ISystemSettings : IEntity, IExternalizable
    {
        /// <summary>
        /// Get or sets the system setting identifier.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        string SettingIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the list of child system settings.
        /// </summary>
        IList<ISystemSettings> ChildSettingsList { get; set; }
    }
}
