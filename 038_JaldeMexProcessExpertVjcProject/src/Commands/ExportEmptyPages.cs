/*
 * Command that runs against a VjcProject target and returns the result of the project's
 * ExportPagesToCsvFile unchanged; CanExecute always returns true and Initialize does nothing, so
 * the command needs no setup before Execute.
 */
using System.ComponentModel.Composition;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class ExportEmptyPages : StaticTargetCommand
    {
        public override Result Execute()
        {
            var targetProject = Target as VjcProject;

            return targetProject.ExportPagesToCsvFile();
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }
}
