namespace JaldeMex.ProcessExpert.Project
{
    /// <summary>
    ///     Represents ValidationTarget.
    /// </summary>
    public abstract class ValidationTarget
    {
    }
}
