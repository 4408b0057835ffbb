namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Services for creating <see cref="IMainViewFrame"/>
    /// </summary>
    public interface IMainViewFrameFactory
    {
        /// <summary>
        /// Creates the main view frame.
        /// </summary>
        /// <returns><see cref="IMainViewFrame"/> instance.</returns>
        IMainViewFrame CreateMainViewFrame();
    }
}
