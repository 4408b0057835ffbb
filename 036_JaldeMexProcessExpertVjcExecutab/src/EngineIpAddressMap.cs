namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    /// <summary>
    /// A station a supervision executable deploys to, with the address of the communication module
    /// the deployment tries.
    /// </summary>
    public class EngineIpAddressMap
    {
        public EngineIpAddressMap(string engineIdentifier, string ipAddress)
        {
            this.EngineIdentifier = engineIdentifier;
            this.IpAddress = ipAddress;
        }

        public string EngineIdentifier { get; private set; }

        public string IpAddress { get; private set; }
    }
}
