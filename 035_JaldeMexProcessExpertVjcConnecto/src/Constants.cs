namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Names shared by the connector's operations.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The data contract namespace of the connector's operations and results.
        /// </summary>
        public const string ServiceNamespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands";
    }
}
