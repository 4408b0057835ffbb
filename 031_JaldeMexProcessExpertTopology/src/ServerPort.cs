using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Adds no members beyond the Port base class.
    /// </summary>
    public class ServerPort : Port
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerPort"/> class.
        /// </summary>
        public ServerPort()
        {
        }
    }
}
