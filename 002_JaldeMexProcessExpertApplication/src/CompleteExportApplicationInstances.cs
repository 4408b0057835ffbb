using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    ///     This message ia for forward action filter handler to register for export event of Application Instance
    /// </summary>
    public class CompleteExportApplicationInstances : IMessage
    {
        /// <summary>
        ///     This property is for externalized system
        /// </summary>
        public string SystemName { get; internal set; }

        /// <summary>
        ///     This property is for Executable Name
        /// </summary>
        public string ExecutableName { get; internal set; }

        /// <summary>
        ///     This property is for Project Name
        /// </summary>
        public string ProjectName { get; internal set; }

        /// <summary>
        ///     This property is for success/failure of export
        /// </summary>
        public bool OnSuccess { get; internal set; }

        /// <summary>
        ///     Whether variables are exported or not
        /// </summary>
        public bool ExportedVariables { get; internal set; }

        /// <summary>
        ///     This property is for export Error Message
        /// </summary>
        public string ExportErrorMessage { get; internal set; }

        /// <summary>
        ///     Create a new instance of the CompleteExportApplicationInstances message
        /// </summary>
        /// <param name="systemName">Systemname</param>
        /// <param name="executableName">Executable Name</param>
        /// <param name="projectName">Project Name</param>
        /// <param name="success">success/failure of export</param>
        /// <param name="exportedVariables">Are variables exported or not for application instances</param>
        /// <param name="exportErrorMessage">Export Error Message</param>
        public CompleteExportApplicationInstances(string systemName, string executableName,
            string projectName, bool success, bool exportedVariables,
            string exportErrorMessage)
        {
            // The setters are internal, so the values are fixed at construction for subscribers
            // outside this assembly.
            SystemName = systemName;
            ExecutableName = executableName;
            ProjectName = projectName;
            OnSuccess = success;
            ExportedVariables = exportedVariables;
            ExportErrorMessage = exportErrorMessage;
        }
    }
}
