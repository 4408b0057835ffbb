/*
 * Each OnPoll call sends Verify to the tool connector service with the identity fixed at
 * construction. The polling interval goes unchanged to the ServicePollingHelper base.
 */
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.VmEssentials.Services;

namespace JaldeMex.ProcessExpert.VmEssentials.Connector
{
    internal class PingHelper : ServicePollingHelper
    {
        private readonly string identity;
        private readonly IToolConnectorService service;

        public PingHelper(IToolConnectorService service, double pollingInterval, string identity)
            : base(pollingInterval)
        {
            this.service = service;
            this.identity = identity;
        }

        public override void OnPoll()
        {
            this.service.Verify(identity);
        }
    }
}
