/*
 * Command with arguments whose Execute returns a new, default Result without reading its target or
 * arguments.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class SaveExpressionCommand : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Nothing is saved here; the returned Result is left with its default property values.
        /// </summary>
        public override Result Execute()
        {
            return new Result();
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            //Do Nothing
        }
    }
}
