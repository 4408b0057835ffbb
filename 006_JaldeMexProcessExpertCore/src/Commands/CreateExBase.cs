/*
 * Declares an abstract generic command base on StaticTargetCommand, with T limited to reference
 * types. It holds no data of its own and leaves Initialize empty.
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
    /// The contract name is fixed text with no type-argument placeholders, so every closed form of
    /// this generic shares the one contract name.
    /// </summary>
    [DataContract(Name = "CreateExBase_T_TAggregate", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class CreateExBase<T, TAggregate> : 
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
