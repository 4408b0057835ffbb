/*
 * Query that reports whether the domain currently allows a redo. The answer is boxed as an object,
 * and IsSuccess is set to true even when the answer is false.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CanRedo : QueryInfo
    {
        public override Result Execute()
        {
            return new ResultObject<object>() { IsSuccess = true, Result = Domain.IsRedoAllowed() };
        }
    }
}
