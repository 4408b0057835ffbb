using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
   /// <summary>
   /// Query for validating an Ethernet socket modification and returning a list of communication resources that require setting changes.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
   public class CanModifyEthernetSocket : QueryInfo
   {
      /// <summary>
      /// Gets or sets the Device.
      /// </summary>
      /// <value>The Device.</value>
      [DataMember]
      public Device Device { get; set; }

      /// <summary>
      /// Gets or sets the new Ip address for the socket.
      /// </summary>
      /// <value>The new Ip address for the socket.</value>
      [DataMember]
      public string IpAddress { get; set; }

      /// <summary>
      /// Gets or sets the new subnet mask for the socket.
      /// </summary>
      /// <value>The new subnet mask for the socket.</value>
      [DataMember]
      public string SubnetMask { get; set; }

      /// <summary>
      /// Excecutes the query and returns a list of communication resources that need to be modified.
      /// </summary>
      /// <returns>The result containing the success state and the list of resources that need modification.</returns>
      public override Result Execute()
      {
         ResultObject<ModifyEthernetSocketResult> result = new ResultObject<ModifyEthernetSocketResult>();
         result.Result = new ModifyEthernetSocketResult();

         // Only the first built-in socket is used and it is cast to EthernetSocket, so the device
         // needs at least one socket and that first one must be Ethernet.
         var socket = (EthernetSocket)this.Device.BuiltInCommunicationSockets[0];
         // A null IP address or mask keeps the socket's current value, so only the value that was
         // passed in is treated as changing.
         EthernetSocketAddressChangingMessage message = new EthernetSocketAddressChangingMessage
         {
            NewIpAddress = this.IpAddress ?? socket.Address, 
            NewSubnetMask = this.SubnetMask ?? socket.SubnetMask
         };

         // Only the Modbus TCP servers on this device are given to the subscribers to check.
         ListExtensions.AddRange(message.CommunicationResources, this.Device.PhysicalResources.OfType<MbTcpServer>());

         try
         {
           SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(this.Device, message);
            result.Result.DisconnectedDevices.AddRange(message.DisconnectedDevices.Select(d => d.Identifier));
         }
         catch (FormatException) 
         {
            // A badly formatted address is treated as no device disconnected rather than as a
            // failed query.
            result.Result.DisconnectedDevices.Clear();
         }

         return result;
      }
   }
}
