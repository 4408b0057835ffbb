namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;
    using VmEssentials.Commands;

    /// <summary>
    /// Command Result class for CitectConfiguration request.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class CitectIniResult : ToolCommandResultBase
    {
        /// <summary>
        /// Gets or sets the path where all citect.ini type files are present
        /// </summary>
        /// <value>
        /// The citect configuration path.
        /// </value>
        [DataMember]
        public string CitectConfigPath { get; set; }

        /// <summary>
        /// Gets or sets bin path where all citect binaries are present
        /// </summary>
        /// <value>
        /// The citect bin path.
        /// </value>
        [DataMember]
        public string CitectBinPath { get; set; }
    }
}
