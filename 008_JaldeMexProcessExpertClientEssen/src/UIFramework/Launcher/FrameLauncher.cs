namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Launcher
{
    /// <summary>
    /// abstract class for launcher
    /// </summary>
    public abstract class FrameLauncher
    {
        #region Public:Method
        /// <summary>
        /// Method OnStartup
        /// </summary>
        /// <param name="frame">frame</param>
        public abstract void OnStartup(IViewFrame frame);

        /// <summary>
        /// Method OnClose
        /// </summary>
        public abstract void OnClose();

        #endregion Public:Method
    }
}
