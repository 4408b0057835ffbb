using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Launcher;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// interface for frame launcher factory extension to get the instance of new FrameLaunher
    /// </summary>
    public interface IFrameLauncherFactoryExtension
    {
        /// <summary>
        /// Determines whether this instance can provide frame launcher for specified parameters.
        /// </summary>
        /// <param name="sender">
        /// The sender (The proved will use this to retrieve Launcher, please understand the sender).
        /// </param>
        /// <param name="args">
        /// The aruguments which FrameLauncherFactory receives
        /// </param>
        /// <returns>returns <c>true</c> If extension for the specifed parameters is availble else <c>false</c></returns>
        bool CanProvideFrameLauncher(object sender, params object[] args);

        /// <summary>
        /// Gets the frame launcher instance for the given parameters.
        /// </summary>
        /// <param name="sender">
        /// The sender (The proved will use this to retrieve the corrent instance of Launcher, please understand the sender).
        /// </param>
        /// <param name="args">
        /// The aruguments which FrameLauncherFactory receives
        /// </param>
        /// <returns>frame launcher</returns>
        FrameLauncher GetFrameLauncher(object sender, params object[] args);
    }
}
