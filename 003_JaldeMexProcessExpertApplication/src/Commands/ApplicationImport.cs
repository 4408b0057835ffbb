/*
 * Extends the core Import command with one serialized string, ActualFilepath, under the fixed data
 * contract name and namespace shown.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Name = "ApplicationImport", Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class ApplicationImport : Core.Commands.Import
    {
        private string _actualfilepath;
        /// <summary>
        /// Sender and receiver must agree on this member name for the path to survive
        /// serialization.
        /// </summary>
        [DataMember(Name = "ActualFilepath")]
        public string ActualFilepath
        {
            get { return _actualfilepath; }
            set { _actualfilepath = value; }
        }
    }
}
