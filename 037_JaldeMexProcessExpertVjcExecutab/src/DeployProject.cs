/*
 * Holds the set of deployable files a user picked for a project deploy as a serializable command.
 * Initialize adds no setup, so the file list stays unset until it is assigned.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    [DataContract(Name = "DeployProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable")]
    public class DeployProject : StaticTargetCommand
    {
        /// <summary>
        /// Null until assigned; callers get this same list back, so changes to it show through the
        /// command.
        /// </summary>
        private List<DeployableFileInfoHolder> _selectedfilelist;

        /// <summary>
        /// The list of deployable VJC files selected by the user to deploy
        /// </summary>
        [DataMember(Name = "SelectedFileList")]
        public List<DeployableFileInfoHolder> SelectedFileList
        {
            get { return _selectedfilelist; }
            set { _selectedfilelist = value; }
        }

        public override void Initialize()
        {
        }
    }
}
