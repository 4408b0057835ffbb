using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Class to encapsulate the message to export the configurations image of application instances
    /// to XML file
    /// </summary>
    public class ExportApplicationInstances : IMessage
    {
        /// <summary>
        /// List of application instances for which to export the configuration image
        /// </summary>
        public IList<ApplicationInstance> Instances { get; internal set; }
        /// <summary>
        /// Application executable name in the instances
        /// </summary>
        public string ExecutableName { get; internal set; }
        /// <summary>
        /// The execution domain of the application instances
        /// </summary>
        public string ExecutionDomain { get; internal set; }
        /// <summary>
        /// Name of project that contains the application instances
        /// </summary>
        public string ProjectName { get; internal set; }
        /// <summary>
        /// System name to see where to get the XML schemas in case of executables of processor type
        /// </summary>
        public string SystemName { get; internal set; }

        /// <summary>
        /// Constructor of the message
        /// </summary>
        /// <param name="instances"> List of application instances for which to export XML configuration image </param>
        /// <param name="executableName"> Application executable name in the instances </param>
        /// <param name="executionDomain"> Name of the execution domaind of the instances </param>
        /// <param name="projectName"> Name of the project that contains the application instances </param>
        /// <param name="systemName">System name to see where to get the XML schemas in case of executables of processor type</param>
        public ExportApplicationInstances(IList<ApplicationInstance> instances, string executableName,
                                          string executionDomain, string projectName, string systemName)
        {
            // The list is stored as given, not copied, so later changes by the caller show through
            // this message; null or empty is not rejected here.
            Instances = instances;
            ExecutableName = executableName;
            ExecutionDomain = executionDomain;
            ProjectName = projectName;
            // The setters are internal, so outside this assembly the values set here stay fixed
            // once the message is built.
            SystemName = systemName;
        }
    }
}
