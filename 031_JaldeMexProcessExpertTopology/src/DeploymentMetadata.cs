namespace JaldeMex.ProcessExpert.Topology
{
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;

    /// <summary>
    /// Defines DeploymentMetadata
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class DeploymentMetadata : Entity
    {
    }
}
