using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts
{
    /// <summary>
    /// A failure of a server job as the client receives it (the detail of a WCF fault).
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class ServerInternalFault
    {
        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public string StackTrace { get; set; }
    }

    /// <summary>The job met an object locked by someone else.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public partial class ConcurrentUsageFault : ServerInternalFault
    {
        [DataMember]
        public LockDetails LockDetails { get; set; }
    }

    /// <summary>The job was given data it cannot accept.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts")]
    public class DataValidationFault : ServerInternalFault
    {
    }
}

namespace JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts
{
    /// <summary>A call into a tool through COM interop failed (Message tells the user).</summary>
    [System.Runtime.Serialization.DataContract(Namespace = "JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts")]
    public class COMInteropFault : JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts.ServerInternalFault
    {
    }
}
