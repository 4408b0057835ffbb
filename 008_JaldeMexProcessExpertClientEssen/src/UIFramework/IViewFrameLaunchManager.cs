namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Keeps the set of launchers used to show and hide frames. Unregister a launcher you
    /// registered so it does not outlive its owner.
    /// </summary>
    public interface IViewFrameLaunchManager
    {
        /// <summary>
        /// Registers the specified launcher.
        /// </summary>
        /// <param name="launcher">The launcher.</param>
        void Register(IViewFrameLauncher launcher);

        /// <summary>
        /// Unregisters the specified launcher.
        /// </summary>
        /// <param name="launcher">The launcher.</param>
        void Unregister(IViewFrameLauncher launcher);
    }
}
