/*
 * Same shape as Import, a single ImportFile string on a non-generic command, told apart only by
 * its contract name ImportDevices.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "ImportDevices", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ImportDevices : Command
    {
        private string _importfile;

        /// <summary>
        /// The string is not validated here and stays null when it is omitted from the payload.
        /// </summary>
        [DataMember(Name = "ImportFile")]
        public string ImportFile
        {
            get { return this._importfile; }
            set { this._importfile = value; }
        }

    }
}
