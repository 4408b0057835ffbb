namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.Commands;

    /// <summary>
    /// Command to create a new system.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class CreateSystem : CreateBase<PeSystem>
    {
    }
}
