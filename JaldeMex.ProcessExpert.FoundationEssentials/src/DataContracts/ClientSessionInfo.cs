// A client session as the server's console lists it.
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// [Serializable] lets the runtime serializers copy the object's fields, which here are the
    /// backing fields of these auto-properties.
    /// </summary>
    [Serializable]
    public class ClientSessionInfo
    {
        public string LoginId { get; set; }

        public string DisplayName { get; set; }

        public string ClientHostName { get; set; }

        /// <summary>
        /// The type is an enum, so an unset value is that enum's zero value.
        /// </summary>
        public ClientType ClientType { get; set; }

        public bool IsClientConnected { get; set; }
    }
}
