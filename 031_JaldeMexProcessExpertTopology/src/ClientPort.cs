using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Client Port class
    /// </summary>
    public class ClientPort : Port
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientPort"/> class.
        /// </summary>
        public ClientPort()
        {
        }
    }
}
