/*
 * A static-target command serialized as StopRefinement. It adds no data members, so any state it
 * carries comes from StaticTargetCommand.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System;
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Project.Commands
{
  /// <summary>
  /// The Name and Namespace given here, not the class name, are what serialized data must match, so
  /// changing either breaks existing payloads.
  /// </summary>
  [DataContract(Name = "StopRefinement", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
public class StopRefinement : StaticTargetCommand
  {
      #region IServiceRequest Members
      public override Result Execute()
      {
          throw new NotImplementedException("Not implemented");
      }  
      #endregion

      public override bool CanExecute()
      {
          throw new NotImplementedException("Not implemented");
      }
       
      public override void Initialize()
      {
      }
  }
}
