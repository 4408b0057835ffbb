using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    ///EthernetIpDevice entity
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class EthernetIpDevice : BaseDeviceIo
    {
        #region public
        /// <summary>
        /// This matches EthernetIpDeviceRootEntity.EntityType, so the device and its root report
        /// the same type.
        /// </summary>
        public override string EntityType
        {
            get { return "Ethernet IP Device-IO"; }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EthernetIpDevice"/> class.
        /// </summary>
        /// <param name="identifier"></param>
        internal EthernetIpDevice(string identifier, string templateIdentifier, string templateVersion)
            : base(identifier, templateIdentifier, templateVersion)
        {
        }
    }
}
