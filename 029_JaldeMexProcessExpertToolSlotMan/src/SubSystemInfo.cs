namespace JaldeMex.ProcessExpert.ToolSlotManager
{
    /// <summary>
    /// The data contract namespace of the tool slot manager's commands (the client's copies name it too).
    /// </summary>
    public static class SubSystemInfo
    {
        public const string Namespace = "JaldeMex.ProcessExpert.ToolSlotManager.Commands";
    }
}
