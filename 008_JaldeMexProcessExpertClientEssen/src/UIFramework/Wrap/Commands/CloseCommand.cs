namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Wrap.Commands
{
    using ProcessExpert.FoundationEssentials.Commands;
    using ProcessExpert.FoundationEssentials.DataContracts;

    /// <summary>
    /// Command closing an extracted wrap
    /// </summary>
    public class CloseCommand : UserCommand
    {
        /// <summary>
        /// Initialize this instance
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// Launch the command
        /// </summary>
        /// <returns>result</returns>
        public override Result Execute()
        {
            // The command does nothing itself and always returns an empty result.
            return new Result();
        }

        /// <summary>
        /// <see cref="UserCommand.CanExecute"/>
        /// </summary>
        /// <returns>True if Can be Executed</returns>
        public override bool CanExecute()
        {
            // For any target that is not a wrap container, IsEnabled keeps its previous value and
            // is returned as is.
            WrapContainerViewModel vm = this.Target as WrapContainerViewModel;

            if (vm != null)
            {
                // Enabled only for an extracted wrap, so this close command applies only to
                // extracted wraps.
                this.IsEnabled = vm.Extracted;
            }

            return this.IsEnabled;
        }

        /// <summary>
        /// Used to validate the visibility of the command
        /// </summary>
        public override void ValidateVisibility()
        {
            WrapContainerViewModel vm = this.Target as WrapContainerViewModel;
            if (vm != null)
            {
                // Visible only for an extracted wrap; other targets leave IsVisible unchanged.
                this.IsVisible = vm.Extracted;
            }
        }
    }
}
