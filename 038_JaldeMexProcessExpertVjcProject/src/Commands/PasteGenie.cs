using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Windows;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to paste the Genie instance in the page
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class PasteGenie : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the GenieChild to be pasted in the page.
        /// </summary>
        [DataMember]
        public InstanceFacet Genie { get; set; }

        /// <summary>
        /// Gets or sets the Location of the GenieChild to be pasted in the page,
        /// where the GenieChild has to be dropped.
        /// </summary>
        [DataMember]
        public Point Location { get; set; }

        /// <summary>
        /// Pastes the GenieChild in the page.
        /// </summary>
        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Target must be a Page; the cast throws for any other target.
            Page page = (Page)this.Target;

            page.PasteGenie(Genie, Location);            

            // Success is reported unconditionally once PasteGenie returns without throwing.
            return new FoundationEssentials.DataContracts.Result() { IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute the command.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Get all the parametrs required for this command
        /// </summary>
        public override void Initialize()
        {            
        }
    }
}
