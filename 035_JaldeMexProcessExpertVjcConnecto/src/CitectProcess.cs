namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// The supervision tool's windows, numbered as ToolConnector.GetActiveParticipantWindowHandle
    /// takes them.
    /// </summary>
    internal enum CitectProcess
    {
        /// <summary>
        /// The studio, which shows the graphics pages.
        /// </summary>
        Graphics = 0,

        /// <summary>
        /// The graphics builder (page editor).
        /// </summary>
        GraphicsBuilder = 1
    }
}
