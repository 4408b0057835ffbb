using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// The IO device communicationMapping info
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
   public class IoDeviceCommunicationMappingInfo : CommunicationMappingInfo
   {
      /// <summary>
      /// Gets or sets the unit id.
      /// Unit id of ioDevice.
      /// </summary>
      [DataMember]
      public string UnitId { get; set; }

      /// <summary>
      /// Gets or sets the secondary server.
      /// </summary>
      [DataMember]
      public JaldeMex.ProcessExpert.ExecutableBaseContract.ICommunicationMappingServer SecondaryServer { get; set; }

      /// <summary>
      /// Gets or sets the target address.
      /// </summary>
      [DataMember]
      public string TargetAddress { get; set; }

      /// <summary>
      /// Gets or sets the target service handler.
      /// </summary>
      [DataMember]
      public ServiceHandler TargetServiceHandler { get; set; }

      /// <summary>
      /// Gets or sets the target address for device B.
      /// </summary>
      [DataMember]
      public string TargetAddressB { get; set; }

      /// <summary>
      /// Gets or sets the target secondary service handler.
      /// </summary>
      [DataMember]
      public ServiceHandler TargetSecondaryServiceHandler { get; set; }

      /// <summary>
      /// Writes the specified writer.
      /// </summary>
      /// <param name="writer">The writer.</param>
      public override void Write(JaldeMex.ProcessExpert.Data.Externalization.IWriter writer)
      {
      }

      /// <summary>
      /// Reads the specified reader.
      /// </summary>
      /// <param name="reader">The reader.</param>
      public override void Read(JaldeMex.ProcessExpert.Data.Externalization.IReader reader)
      {
      }

      /// <summary>
      /// Imports this instance.
      /// </summary>
      public override void Import()
      {
      }
   }
}
