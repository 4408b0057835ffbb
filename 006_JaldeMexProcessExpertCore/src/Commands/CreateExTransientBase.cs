/*
 * Declares an abstract generic command base on StaticTargetCommand, with T limited to reference
 * types. It carries no data members and overrides Initialize with an empty body.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.AppLogging;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// Because this contract name is fixed text, each closed generic type built from this class
    /// serializes under the same name, whatever T and TAggregate are.
    /// </summary>
    [DataContract(Name = "CreateExTransientBase_T_TAggregate", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class CreateExTransientBase<T, TAggregate> : 
        StaticTargetCommand        
        where T : class
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override void Initialize()
        {
        }
    }
}
