/*
 * Records a client service and, on import, makes sure the cluster has a Client with the same
 * identifier, creating one with the recorded identifier and description when none exists; an
 * existing client is left as it is.
 */
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class ClientRecord : PeServiceRecord
    {
        public ClientRecord(Client client)
            : base(client)
        {
        }

        internal void Import(Cluster cluster)
        {
            Client client = cluster.Services.OfType<Client>().FirstOrDefault(s => s.Identifier == Identifier);
            if (client == null)
            {
                client = cluster.CreateClient(typeof(Client));
                client.Identifier = Identifier;
                client.Description = Description;
            }
        }
    }
}
