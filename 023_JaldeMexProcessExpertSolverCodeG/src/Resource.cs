namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// Class implements the static resource messages.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Resource.")]
    public static class Resource
    {
        /// <summary>
        /// Format for message to display in log.
        /// </summary>
        public const string CompiledTemplateMessage = "Compiled: {0} v{1}";

        /// <summary>
        /// Format for message to display in log.
        /// </summary>
        public const string CreateTemplateMessage = "Created template file: {0} v{1}";

        /// <summary>
        /// Format string for displaying error message.
        /// </summary>
        public const string TemplatesNotCompiledMessage = "Template compilation Failed. First failure message is: \r\n {0}";

        /// <summary>
        /// The message which will be displayed to the user if he tries to save after the maximum templates are produced.
        /// </summary>
        public const string PurgeTemplatesErrorMessage = "The database has reached the maximum number of templates.\nYour changes cannot be saved. Purge the Global Templates Library, restart the system server, and start over.\nIf the problem persists, please contact JaldeMex support.";

        /// <summary>
        /// The message which will be displayed to the user when he tries to save after the maximum templates -1 are produced.
        /// </summary>
        public const string PurgeTemplatesWarningMessage = "The database has reached the maximum number of templates.\nYou need to purge the Global Templates Library and restart the system server before creating, modifying, duplicating, importing, or updating any further template.\nOtherwise, you will not be able to save such changes anymore.";

        /// <summary>
        /// Message to indicated development time errors.
        /// </summary>
        public const string NotSupportedImplicitParameterMessage = "Not Supported Implicit Parameter";

        /// <summary>
        /// This message is being thrown when parameter has invalid default value, for example,
        /// enum type with not existing value
        /// </summary>
        public const string InvalidParameterDefaultValue = "Parameter '{0}' has invalid default value '{1}'";

        /// <summary>
        /// This message is being thrown when parameter has invalid input value, for example,
        /// enum type with not existing value; range errors, etc
        /// </summary>
        public const string InvalidInputValue = "Input value '{0}' is invalid";

        /// <summary>
        /// Message to indicate Compiler thread that load of dynamic assemblies is in progress
        /// </summary>
        public const string LoadingTemplateBinariesMessage = "Loading template binaries...";

        /// <summary>
        /// Takes the template identity and a second detail shown in brackets, telling the user
        /// which template contains a binding loop.
        /// </summary>
        public const string LoopInBinding = "Loop found in Template {0}[{1}]"; 
    }
}
