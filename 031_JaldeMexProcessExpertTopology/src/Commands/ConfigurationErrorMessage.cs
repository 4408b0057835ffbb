/*
 * Named group of configuration error messages. The constructor's group name becomes ErrorType, and
 * messages accumulate in MessageDetails. Only ErrorType is a DataMember, so MessageDetails is not
 * part of the serialized contract.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class ConfigurationErrorMessage
    {
        public ConfigurationErrorMessage(string groupName)
        {
            this.ErrorType = groupName;
            this.MessageDetails = new List<string>();
        }

        [DataMember]
        public string ErrorType { get; private set; }

        public IList<string> MessageDetails { get; private set; }

        public void AddErrorMessages(string message)
        {
            this.MessageDetails.Add(message);
        }
    }
}
