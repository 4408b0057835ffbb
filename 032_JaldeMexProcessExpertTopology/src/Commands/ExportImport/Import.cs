/*
 * Non-generic command whose only payload is the ImportFile string; ImportDevices has the identical
 * shape under another contract name.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "Import", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class Import : Command
    {
        private string _importfile;

        /// <summary>
        /// The string is null when its element is absent, and the class does not check what it
        /// names.
        /// </summary>
        [DataMember(Name = "ImportFile")]
        public string ImportFile
        {
            get { return this._importfile; }
            set { this._importfile = value; }
        }

    }
}
