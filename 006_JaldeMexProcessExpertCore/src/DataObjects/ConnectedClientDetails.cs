/*
 * A plain data contract describing one connected client by three strings: the user, the client
 * type and the machine name. It has no base type, constructor or checks, so every field starts
 * null and holds exactly what is assigned.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "ConnectedClientDetails", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class ConnectedClientDetails
    {
        private string _user;
        /// <summary>
        /// The client type is free text rather than an enum, so any string is accepted.
        /// </summary>
        private string _connectedclienttype;
        private string _machinename;
        [DataMember(Name = "User")]
        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }
        [DataMember(Name = "ConnectedClientType")]
        public string ConnectedClientType
        {
            get
            {
                return _connectedclienttype;
            }
            set
            {
                _connectedclienttype = value;
            }
        }
        [DataMember(Name = "MachineName")]
        public string MachineName
        {
            get
            {
                return _machinename;
            }
            set
            {
                _machinename = value;
            }
        }
    }
}
