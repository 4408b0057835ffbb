namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.Commands;

    /// <summary>
    /// Command to create a new Group.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class CreateGroup : CreateBase<Group>
    {
    }
}
