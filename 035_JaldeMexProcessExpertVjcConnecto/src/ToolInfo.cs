namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using VmEssentials.Commands;

    /// <summary>
    /// Version information of the installed tool.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class ToolInfo : ToolCommandResultBase
    {
        /// <summary>
        /// Gets or sets the VjcProjectVersion
        /// </summary>
        [DataMember]
        public string? VjcProjectVersion { get; set; }

        /// <summary>
        /// Gets or sets the BinaryVersion
        /// </summary>
        [DataMember]
        public Version? BinaryVersion { get; set; }

        /// <summary>
        /// Gets or sets the ReleaseString
        /// </summary>
        [DataMember]
        public string? ReleaseString { get; set; }

        /// <summary>Gets or sets the SystemProjects.</summary>
        [DataMember]
        public IList<string>? SystemProjects { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="ToolInfo" /> class.</summary>
        /// <param name="systemProjects">The SystemProjects.</param>
        public ToolInfo(IList<string>? systemProjects)
        {
            // The list is kept by reference; null means no system projects were supplied.
            SystemProjects = systemProjects;
        }
    }
}
