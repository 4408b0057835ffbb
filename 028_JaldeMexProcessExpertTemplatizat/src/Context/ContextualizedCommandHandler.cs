namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    /// <summary>
    /// Command handler used by the framework to retain validation context.
    /// </summary>
    public class ContextualizedCommandHandler
    {
        /// <summary>
        /// Object whose validation the command reports to.
        /// </summary>
        public IContextualizedObjectWithValidation Target { get; private set; }

        /// <summary>
        /// Name of the validated property on Target.
        /// </summary>
        public string Property { get; private set; }

        public bool DialogHandler { get; set; }

        public ContextualizedCommandHandler(IContextualizedObjectWithValidation sender, string property)
        {
            Target = sender;
            Property = property;
        }
    }
}
