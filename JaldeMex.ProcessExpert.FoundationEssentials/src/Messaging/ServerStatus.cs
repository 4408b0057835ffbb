namespace JaldeMex.ProcessExpert.FoundationEssentials.Messaging
{
    /// <summary>
    /// The stages a server passes through from start to stop.
    /// </summary>
    public enum ServerStatus
    {
        Stopped,
        Starting,
        Initialized,
        PluginsLoaded,
        ProductStartingStage2,
        Available,
        Running,
        Runtime,
        Started,
        Running_Safe,
        Running_Unsafe,
        StoppedUnsuccessfully,
        Disposed
    }
}
