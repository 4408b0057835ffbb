using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;


namespace JaldeMex.ProcessExpert.Executable.Transient
{
  /// <summary>
  /// Groups an engine with its communication resources, logical Ethernet networks and simulator TCP
  /// ports for each service handler.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Transient")]
  public class EngineCommunicationResourceMapper
  {
    /// <summary>
    /// Gets or sets the Technical Engine
    /// </summary>
    [DataMember]
    public ITopologyEntity Engine { get; set; }

    /// <summary>
    /// Gets or sets the list of communication resource
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
    [DataMember]
    public IList<IoDeviceServer> CommunicationResources { get; set; }

    /// <summary>
    /// Gets or sets the list of logical ethernet network
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
    [DataMember]
    public IList<LogicalEthernetNetwork> LogicalEthernetNetworks { get; set; }

    /// <summary>
    /// Gets or sets the IsServiceSupported flag
    /// </summary>
    [DataMember]
    public bool IsServiceSupported { get; set; }

    /// <summary>
    /// Get or set the collection of TCP port for each Service Handler
    /// </summary>
    [DataMember]
    public IDictionary<ServiceHandler,string> SimulatorPorts { get; set; }
  }

  /// <summary>
  /// Names the hardware mapping, the interface and the device involved when a mapping is updated.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Transient")]
  public class UpdateMappingItem
  {
    /// <summary>
    /// Gets or sets the hardware mapping.
    /// </summary>
    [DataMember]
    public HardwareMapping HardwareMapping { get; set; }

    /// <summary>
    /// Gets or sets the mapping interface.
    /// </summary>
    [DataMember]
    public InstanceInterface MappingInterface { get; set; }

    /// <summary>
    /// Gets or sets  the device to be replaced.
    /// </summary>
    [DataMember]
    public Device Device { get; set; }
  }

  /// <summary>
  /// Joins a hardware assignment interface and project facet to the instance interface and device
  /// it maps.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Transient")]
  public class MappingItem
  {
    /// <summary>
    /// Gets or sets the assigned HW interface for the port configuration
    /// </summary>
    [DataMember]
    public AssignmentInterface AssignmentInterface { get; set; }

    /// <summary>
    /// Gets or sets the project hardware supporting the hardware mapping
    /// </summary>
    [DataMember]
    public ProjectFacet ProjectFacet { get; set; }

    /// <summary>
    /// Gets or sets the mapping interface.
    /// </summary>
    [DataMember]
    public InstanceInterface MappingInterface { get; set; }

    /// <summary>
    /// Gets or sets the device.
    /// </summary>
    [DataMember]
    public Device Device { get; set; }
  }

  /// <summary>
  /// An engine with the service handlers that can take a given service; IsServiceSupported only
  /// builds one when that list is not empty.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Transient")]
  public class EngineInfo
  {
    [DataMember]
    public IEngine Engine { get; set; }

    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
    [DataMember]
    public IList<ServiceHandler> ServiceHandler { get; set; }
  }
}
