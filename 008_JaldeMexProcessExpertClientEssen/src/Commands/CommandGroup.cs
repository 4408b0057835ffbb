namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    using System.Linq;
    using FoundationEssentials.Commands;
    using UIFramework;

    /// <summary>
    ///     Command groups abstract and contain other commands.
    /// </summary>
    public abstract class CommandGroupWithoutFeedback : global::JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandGroup
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CommandGroupWithoutFeedback" /> class.
        /// </summary>
        protected CommandGroupWithoutFeedback()
        {
        }
    }

    /// <summary>
    ///     Command groups abstract and contain other commands.
    /// </summary>
    public class CommandGroupContext : global::JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandGroup
    {
        /// <summary>
        ///     Gets or sets the execution context of this command group.
        /// </summary>
        /// <value>
        ///     The execution context.
        /// </value>
        public string ExecutionContext { get; protected set; }

        /// <summary>
        ///     Initializes this command.
        /// </summary>
        public override void Initialize()
        {
            // The group is enabled before base initialization, and whether it appears is decided
            // by ValidateVisibility.
            this.IsEnabled = true;
            base.Initialize();
        }

        /// <summary>
        ///     Validates the command group's visibility.
        /// </summary>
        public override void ValidateVisibility()
        {
            // A group with no inner commands is hidden, including one whose ExecutionContext was
            // never set.
            base.IsVisible = InnerCommands.Any();
        }

        /// <summary>
        ///     Populates the group.
        /// </summary>
        public sealed override void PopulateGroup()
        {
            // Without an execution context nothing is requested from the domain object service, so
            // the group stays empty.
            if (ExecutionContext == null)
            {
                return;
            }

            // Create and add Commands
            // Populate all the inner commands corresponding to user triggered commands
            foreach (var idx in
                ((this.Target is IViewModel ? ((IViewModel)this.Target).Frame : ((FrameContent)this.Target).Owner).DomainObjectService.GetClientSideCommandInfos(this.Target, CommandTriggers.ContextMenu, null, ExecutionContext)).OfType
                <UserCommand>())
            {
                // The target is either a view model, whose Frame supplies the service, or a frame
                // content, whose Owner does. Any other target throws InvalidCastException, and
                // only UserCommand entries are added.
                InnerCommands.Add(idx);
            }
        }

        /// <summary>
        ///     Populates the inner commands.
        /// </summary>
        public override void PopulateInnerCommands()
        {
            PopulateGroup();
        }
    }
}
