using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
    /// <summary>
    /// Stores hardware data (specified by client) to be used during server import
    /// </summary>
    public class HardwareData
    {
        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>
        /// The device.
        /// </value>
        public Device Device { get; set; }

        /// <summary>
        /// Gets or sets the instance interface.
        /// </summary>
        /// <value>
        /// The instance interface.
        /// </value>
        public InstanceInterface InstanceInterface { get; set; }
    }
}
