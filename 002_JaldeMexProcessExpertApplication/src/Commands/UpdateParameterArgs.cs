#region Dependency Directives
using JaldeMex.ProcessExpert.Core;
using System.Runtime.Serialization;
#endregion


namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Represents command parameters for the updating instance parameter command.
    /// This Class will use by the client viz. Explorer and Configuration.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class UpdateParameterArgs : UpdateArgs
    {
        /// <summary>
        /// Gets or sets the name of the parameter.
        /// </summary>
        /// <value>
        /// The name of the parameter.
        /// </value>
        [DataMember]
        public string ParameterName { get; set; }

        /// <summary>
        /// Gets or sets the Full Name of the instance.
        /// </summary>
        /// <value>
        /// The Full Name of the instance
        /// </value>
        [DataMember]
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the flag to ensure if the value is changed from instance explorer
        /// </summary>
        /// <value>
        /// <c>true</c> if the value is changed from instance explorer
        /// </value>
        [DataMember]
        public bool InstanceEditionFromExplorer { get; set; }


        /// <summary>
        /// Gets or sets the flag to ensure if the value is changed from instance explorer using F2 shortcut key
        /// </summary>
        /// <value>
        /// <c>true</c> if the value is changed using F2 shortcut key
        /// </value>
        [DataMember]
        public bool InstanceRenameOnF2 { get; set; }
    }
}
