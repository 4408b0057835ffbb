// What an idle resource was last used for: the entity, the stage of the work on it, the priority.
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Resources;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    [DataContract]
    public enum EntityStage
    {
        [EnumMember]
        None
    }

    /// <summary>
    /// What an idle resource was last used for, to choose which idle one to take back first.
    /// </summary>
    public interface IResourceSpecificData
    {
        ResourcePriority ResourcePriority { get; }

        DateTime LastUsedDateTime { get; }

        string EntityIdentifier { get; }
    }
}
