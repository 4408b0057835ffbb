using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
    /// <summary>
    /// Command for navigating to an application instance.
    /// </summary>
    public class GoToNode : StaticTargetCommand
    {
        /// <summary>
        /// Set in Initialize. Execute relies on Initialize having run first.
        /// </summary>
        private InterfaceViewModel @interface;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is producer node.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is producer node; otherwise, <c>false</c>.
        /// </value>
        public bool IsProducer { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>The result.</returns>
        public override Result Execute()
        {
            // Scrolls the chosen end of the link into view.
            @interface.BringIntoView();
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>
        /// true if this instance can execute; otherwise, false.
        /// </returns>
        public override bool CanExecute()
        {
            // Always enabled, because the target edge always has both interfaces.
            return true;
        }

        /// <summary>
        /// Method called for initializing the command.
        /// </summary>
        public override void Initialize()
        {
            // IsProducer picks the source end of the link; otherwise the destination end is used.
            // The value must be set before Initialize runs.
            IconResourceKey = IsProducer ? "IxGoToSource" : "IxGoToDestination";
            // The target must be an EdgeViewModel, or this cast throws.
            var model = (EdgeViewModel)Target;
            @interface = IsProducer ? model.SourceInterface : model.DestinationInterface;
            // Parent path segments use '|' and are shown with backslashes. For example, "A|B"
            // becomes "A\B", giving a label such as "Inst1\A\B".
            string path = @interface.InterfaceModel.ParentPath.Replace('|', '\\');
            DisplayName = @interface.ParentInstanceViewModel.Identifier + "\\" + path;
        }
    }
}
