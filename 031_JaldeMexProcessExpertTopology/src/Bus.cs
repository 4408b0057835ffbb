using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.ObjectModel;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology.Commands.Arguments;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Bus
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class Bus : Equipment
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Bus"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="instance">The instance.</param>
        protected Bus(string identifier, TopologyInstance instance) : base(identifier, instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bus"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        protected Bus(string identifier) : base(identifier)
        {
        }
    }
}
