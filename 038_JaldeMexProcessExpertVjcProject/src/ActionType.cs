namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// What was done to an item of the supervision project, as its notifications name it.
    /// </summary>
    public enum ActionType
    {
        Create,
        Update,
        Delete,
        Generate
    }
}
