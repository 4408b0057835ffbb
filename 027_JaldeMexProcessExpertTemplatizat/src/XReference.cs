/*
 * A serializable Entity subtype with no members of its own; every override forwards to Entity.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;


namespace JaldeMex.ProcessExpert.Templatization
{
  /// <summary>
  /// IsReference = true makes DataContractSerializer write each shared instance once and refer back
  /// to it by id, preserving object identity and cycles.
  /// </summary>
  [DataContract(Name = "XReference", IsReference = true, Namespace = "JaldeMex.ProcessExpert.Templatization")]
  public class XReference : Entity
  {
    public override void FlushEventsQueue()
    {
      base.FlushEventsQueue();
    }

    public override void Reload(object newValue)
    {
      base.Reload(newValue);
    }

    /// <summary>
    /// Override the callback method for deleting objects
    /// </summary>
    public override void OnDelete()
    {
      base.OnDelete();
    }

    public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
    {
      base.UpdateOneToOneRelationship(relationship, relatedObjectId);
    }
  }
}
