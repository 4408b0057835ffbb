/*
 * Command that sets the auto-assign option on its target project to AutoAssignFacets and hands
 * back the project's own result.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class AutoAssign : StaticTargetCommand
    {
        [DataMember]
        public bool AutoAssignFacets { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// The outcome is whatever SetAutoAssign returns, so the project decides success; a target
        /// that is not a Project makes the cast throw.
        /// </summary>
        public override Result Execute()
        {
            return ((Project)Target).SetAutoAssign(AutoAssignFacets);
        }

        public override void Initialize()
        {
            // Do nothing.
        }
    }
}
