/*
 * Builds Modbus TCP mapping records that can be externalized. One constructor adds an
 * MbTcpMappingInfo for every client I/O scanner block in a mapping, and the other adds one for a
 * single given block. Write and Read persist MappingInformation under the "Configurations" key.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
  /// <summary>
  /// Class to hold Mbtcp communication mapping information.
  /// </summary>
  public class MbtcpCommunicationMappingRecord : CommunicationMappingRecord
  {
    public MbtcpCommunicationMappingRecord(MbtcpCommunicationMapping mapping)
      : base(mapping)
    {
      // OfType skips scanner items that are not ClientIoScannerBlock, so a mapping with none adds
      // no entries.
      foreach (var clientConnection in mapping.IoScannerItems.OfType<ClientIoScannerBlock>())
      {
        // Action stays at the enum default and the client and server come from the mapping. The
        // server scanner item is the block's Source, and the other fields are copied from the
        // block.
        MappingInformation.Add(new MbTcpMappingInfo
        {
          Action = default(MappingAction),
          Client = mapping.Client,
          Server = mapping.Server,
          ServerIoScannerItem = clientConnection.Source, 
          HoldLastValue = clientConnection.HoldLastValue,          
          Order = clientConnection.Order,
          ReadDescription = clientConnection.ReadDescription,
          WriteDescription = clientConnection.WriteDescription,
          ScanRate = clientConnection.ScanRate,
          TimeOut = clientConnection.Timeout
        });
      }
    }

    public MbtcpCommunicationMappingRecord(MbtcpCommunicationMapping mapping, ClientIoScannerBlock ioScannerBlock)
      :base(mapping)
    {
        // Same field copy as the loop above, but for the one block the caller passes in.
        MappingInformation.Add(new MbTcpMappingInfo
        {
          Action = default(MappingAction),
          Client = mapping.Client,
          Server = mapping.Server,
          ServerIoScannerItem = ioScannerBlock.Source,
          HoldLastValue = ioScannerBlock.HoldLastValue,
          Order = ioScannerBlock.Order,
          ReadDescription = ioScannerBlock.ReadDescription,
          WriteDescription = ioScannerBlock.WriteDescription,
          ScanRate = ioScannerBlock.ScanRate,
          TimeOut = ioScannerBlock.Timeout
        });
    }

    public override void Write(IWriter writer)
    {
      writer.WriteCollectionByType("Configurations", MappingInformation);
    }

    public override void Read(IReader reader)
    {
      // Replaces the whole collection with what was stored under the same key that Write uses.
      MappingInformation = reader.ReadCollectionByType<IList<CommunicationMappingInfo>>("Configurations");
    }
  }
}
