/*
 * Command, generic over XElement, whose only member is a File string, unlike ImportSynchronize,
 * which carries an XML catalog instead.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "ImportDevicesSynchronize", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ImportDevicesSynchronize : Command<XElement>
    {
        private string _file;
        /// <summary>
        /// The wire name is File, and the value is null when the payload leaves it out.
        /// </summary>
        [DataMember(Name = "File")]
        public string File
        {
            get { return _file; }
            set { _file = value; }
        }
    }

}
