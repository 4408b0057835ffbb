/*
 * Query that passes a loosely typed list of targets to the target's update/replace handler. It
 * returns the UpdateReplaceTemplateItem list the handler computes, the same item type the update
 * and replace commands take as input.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation.Queries
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
  public class GetUpdatableInstances : QueryInfo
  {
    /// <summary>
    /// Input data with reference to the instances for which to fetch the update data
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
    [DataMember]
    public List<object> TargetList { get; set; }

    public override Result Execute()
    {
      // The cast throws InvalidCastException when Target does not implement
      // IUpdateReplaceTemplateHandler; GetAllTemplates falls back to an empty list in the same
      // case. TargetList is passed on without any check.
      var result = ((IUpdateReplaceTemplateHandler)Target).GetUpdatableInstance(TargetList);
      return new ResultObject<List<UpdateReplaceTemplateItem>> { Result = result, IsSuccess = true };
    }
  }
}
