namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    /// Whether an application instance is instantiated.
    /// </summary>
    public enum InstantiationState
    {
        NotInstantiated
    }
}
