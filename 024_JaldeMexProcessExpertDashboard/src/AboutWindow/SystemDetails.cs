namespace JaldeMex.ProcessExpert.Dashboard.AboutWindow
{
    /// <summary>
    /// A row of the about box's system list: a system and how many instances it holds.
    /// </summary>
    public class SystemDetails
    {
        public SystemDetails(string systemName, int instanceCount)
        {
            SystemName = systemName;
            InstanceCount = instanceCount;
        }

        public string SystemName { get; private set; }

        public int InstanceCount { get; private set; }
    }
}
