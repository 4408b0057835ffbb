/*
 * Command that sets the auto-generate option on its target project to AutoGenerateContainers and
 * passes on the result the project produces.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    public class AutoGenerate : StaticTargetCommand
    {
        [DataMember]
        public bool AutoGenerateContainers { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Success or failure comes entirely from SetAutoGenerate; a target that is not a Project
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public override Result Execute()
        {
            return ((Project)Target).SetAutoGenerate(AutoGenerateContainers);
        }

        public override void Initialize()
        {
            // Do nothing.
        }
    }
}
