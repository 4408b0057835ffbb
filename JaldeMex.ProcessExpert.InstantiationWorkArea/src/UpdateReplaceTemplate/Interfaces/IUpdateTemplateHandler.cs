namespace JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces
{
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// A work area frame that holds the handler of the update and replace template commands.
    /// </summary>
    public interface IUpdateTemplateHandler
    {
        /// <summary>
        /// Gets the handler on which the update and replace template commands run.
        /// </summary>
        IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; }
    }
}
