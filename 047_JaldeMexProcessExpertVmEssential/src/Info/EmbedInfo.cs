using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public class EmbedInfo : DisplayInfo
    {
        /// <summary>
        /// Returns the same instance rather than a copy.
        /// </summary>
        public override DisplayInfo PostProcess(VmInfo vmInfo)
        {
            //Nothing needed here for this display type as it simply reflects the properties set in the VM
            return this;
        }
    }
}
