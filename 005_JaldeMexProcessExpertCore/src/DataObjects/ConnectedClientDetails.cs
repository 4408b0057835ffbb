/*
 * Serializable record of one connected client, carrying the user, the client type and the machine
 * name as plain strings with no checks on their values.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public class ConnectedClientDetails
    {
        [DataMember]
        public string User
        {
            get;
            set;
        }

        [DataMember]
        public string ConnectedClientType
        {
            get;
            set;
        }

        [DataMember]
        public string MachineName
        {
            get;
            set;
        }
    }
}
