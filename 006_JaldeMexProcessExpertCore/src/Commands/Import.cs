using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The Import command
    /// </summary>
    [DataContract(Name = "Import", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class Import : StaticTargetCommand
    {
        /// <summary>
        /// The path is passed as a plain string, with no existence or format check here. It is read
        /// wherever the import runs, not where it is set.
        /// </summary>
        private System.String _filepath;

        /// <summary>
        /// Gets or sets the file path of the file to import.
        /// </summary>
        [DataMember(Name = "Filepath")]
        public System.String Filepath
        {
            get { return _filepath; }
            set
            {
                _filepath = value;
            }
        }

        /// <summary>
        /// Initialization for the Import command
        /// </summary>
        public override void Initialize()
        {
        }
    }
}
