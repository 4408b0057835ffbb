using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Reorder the folder and its contents.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    [CommandBinding(typeof(ApplicationFolder), CommandTriggers.PostReorder, CommandInvokingEnvironments.Client, "Application")]
    public class ReorderFolder : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Gets or sets Last Row Identifier.
        /// </summary>
        [DataMember]
        public string LastRowIdentifier
        {
            // These three values are command members passed unchanged to Domain.Reorder, not part
            // of MoveArgs.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether a new row is created.
        /// </summary>
        [DataMember]
        public bool CreateNewRow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the folder is added after the last row.
        /// </summary>
        [DataMember]
        public bool AddAfter
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        { 
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <returns> true if the arguments are move arguments</returns>
        public override bool CanExecute()
        {
            // Only the first moved item is used, so any further items in MoveArgs are ignored.
            return this.Arguments is MoveArgs;
        }

        /// <summary>
        /// Performs the execution of command. 
        /// </summary>
        /// <returns>Represents result.</returns>
        public override Result Execute()
        {
            Result result = new Result();
            // An empty MovedItem list throws here; CanExecute checks only the argument type.
            MoveOperationItem movedObject = ((MoveArgs)this.Arguments).MovedItem[0];

            // Both the moved entity and its new parent must be ApplicationFolder, or the casts
            // throw.
            Domain.Reorder((ApplicationFolder)movedObject.MovedEntity, (ApplicationFolder)movedObject.LatestParent, AddAfter, LastRowIdentifier, CreateNewRow);

            result.IsSuccess = true;
            return result;
        }
    }
}
