/*
 * Holds the host name and absolute URI of a discovered service endpoint.
 */
using System;
using System.ServiceModel.Discovery;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class ServerInfo
    {
        public ServerInfo(EndpointDiscoveryMetadata endpoint)
        {
            // A null endpoint leaves both properties null.
            if (endpoint == null)
            {
                return;
            }

            Host = endpoint.Address.Uri.Host;
            AbsoluteUri = endpoint.Address.Uri.AbsoluteUri;
        }

        public string Host { get; set; }

        public string AbsoluteUri { get; set; }
    }
}
