/*
 * Records a service mapping (engine, service handler and service) so it can be written, read back
 * and re-created on an executable. The constructor takes live objects and snapshots every
 * candidate handler, and Write stores identifiers and full type names. Read restores them and
 * picks the matching handler record to recover ServiceHandler and Engine. Import then resolves the
 * service by project, type and identifier, and creates the mapping unless one already exists for
 * that service. It returns a warning text or throws ExportImportException.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
  /// <summary>
  /// Class to hold service mapping information.
  /// </summary>
  public class ServiceMappingRecord : IExternalizable
  {
    /// <summary>
    /// Fixed at construction from the mapping key; Read does not change it.
    /// </summary>
    private readonly int hashCode;

    public ServiceHandler ServiceHandler { get; set; }

    public PeService PeService { get; set; }

    public IEngine Engine { get; set; }

    public string EngineIdentifier { get; set; }
  
    public string ServiceHandlerIdentifier { get; set; }

    public string ServiceProjectIdentifier { get; set; }

    public string ServiceIdentifier { get; set; }

    public string ServiceType { get; set; }

    public string ServiceHandlerParentIdentifier { get; set; }

    public string ServiceHandlerType { get; set; }

    public IList<ServiceHandlerRecord> ServiceHandlers { get; private set; }

    public ServiceMappingRecord(ServiceMapping serviceMapping)
    {
      hashCode = (int)serviceMapping.Key;
      ServiceHandler = serviceMapping.ServiceHandler;
      Engine = serviceMapping.Engine;
      PeService = serviceMapping.PeService;
      string description;
      // Keeps every handler the parent offers for this service and engine, each paired with the
      // engine, so that Read can pick one later. The description output is discarded.
      ServiceHandlers = serviceMapping.Parent.GetServiceMappingHandler(PeService, Engine, out description)
       .Select(s => new ServiceHandlerRecord(s, Engine)).ToList();
    }

    /// <summary>
    /// The hash is the key captured at construction, not one derived from the current property
    /// values.
    /// </summary>
    public override int GetHashCode()
    {
      return hashCode;
    }

    public void Read(IReader reader)
    {
      EngineIdentifier = reader.Read<string>("EngineIdentifier");
      ServiceHandlerIdentifier = reader.Read<string>("ServiceHandlerIdentifier");
      ServiceHandlerType = reader.Read<string>("ServiceHandlerType");
      ServiceHandlerParentIdentifier = reader.Read<string>("ServiceHandlerParentIdentifier");

      // A missing list reads as empty, so the lookup below yields null instead of throwing.
      ServiceHandlers = reader.Read<IList<ServiceHandlerRecord>>("ServiceHandlers") ?? new List<ServiceHandlerRecord>();
      // A record matches only when its identifier, type name and parent identifier all equal the
      // values that Write stored.
      var currentServiceHandler =
        ServiceHandlers.FirstOrDefault(
          s =>
          s.ServiceHandlerIdentifier == ServiceHandlerIdentifier && s.ServiceHandlerType == ServiceHandlerType &&
          s.ServiceHandlerParentIdentifier == ServiceHandlerParentIdentifier);

      // Without a match, ServiceHandler and Engine keep their current values, and Import throws
      // when Engine is null.
      if (currentServiceHandler != null)
      {
        ServiceHandler = currentServiceHandler.ServiceHandler;
        Engine = currentServiceHandler.Engine;
      }

      ServiceType = reader.Read<string>("PeServiceType");
      ServiceIdentifier = reader.Read<string>("PeServiceIdentifier");
      ServiceProjectIdentifier = reader.Read<string>("PeServiceProjectIdentifier");
    }

    public void Write(IWriter writer)
    {
      // Throws when Engine, ServiceHandler, its Parent, PeService or its Project is null.
      writer.Write("EngineIdentifier", Engine.Identifier);
      writer.Write("ServiceHandlerIdentifier", ServiceHandler.Identifier);
      // Storing the full type name lets Read and Import compare type as well as identifier.
      writer.Write("ServiceHandlerType", ServiceHandler.GetType().FullName);
      writer.Write("ServiceHandlerParentIdentifier", ServiceHandler.Parent.Identifier);

      writer.Write("ServiceHandlers", ServiceHandlers);

      writer.Write("PeServiceType", PeService.GetType().FullName);
      writer.Write("PeServiceIdentifier", PeService.Identifier);
      writer.Write("PeServiceProjectIdentifier", PeService.Project.Identifier);
    }

    internal string Import(Executable executable)
    {
      // Stays empty when the mapping is created without a warning.
      string warningMessage = string.Empty;

      if (Engine == null)
      {
        throw new ExportImportException(string.Format(CultureInfo.InvariantCulture, "{0} does not exist", EngineIdentifier));
      }

      
      // If the project or service is not found, PeService keeps its prior value; when that is null
      // the import cannot go on.
      var serviceProject = SvcExecutionContext.Current.DataProvider.Where<Project.Project>("Identifier = ?", ServiceProjectIdentifier).FirstOrDefault();
      if (serviceProject != null)
      {
        foreach (var service in serviceProject.Services)
        {
          if ((service.GetType().FullName == ServiceType) && (service.Identifier == ServiceIdentifier))
          {
            PeService = service;
            break;
          }
        }
      }

      if (PeService == null)
      {
        throw new ExportImportException(string.Format(CultureInfo.InvariantCulture, "{0} does not exist", ServiceIdentifier));
      }

      // Matches by service Key, so an existing mapping for this service is kept whatever engine it
      // uses.
      var serviceMapping = executable.ServiceMappings.FirstOrDefault(e => e.PeService.Key == PeService.Key);
      // Here we check whether the old service mapping exist or not after getting the service handler
      // corresponding to the mapped engine.
      // (e.g A machine is mapped to both Safe and non-safe controllers)
      if (serviceMapping == null)
      {
       var engine = executable.GetExecutableMappedEngine(Engine);

        // For a StationNode with more than one secured handler, the executable is given the
        // record's handler key before the mapping is created. For example, with two secured
        // handlers where one has the record's key, MappedServiceHandlerKey is set to that key.
        if (engine is StationNode && engine.ServiceHandlers.OfType<ISecuredServiceHandler>()?.Count() > 1)
        {
          var serviceHandlerInfo = engine.ServiceHandlers.FirstOrDefault(x => x.Key == ServiceHandler.Key);
          if (serviceHandlerInfo != null)
          {
            executable.MappedServiceHandlerKey = serviceHandlerInfo.Key;
          }
        }

        // Uses the engine that the executable resolves, not the record's Engine directly.
        executable.CreateServiceMapping(PeService, engine);

        // This is checked after CreateServiceMapping, so the warning is returned for a safe engine
        // that has no handlers.
        if (engine is ISafeEngine && !engine.ServiceHandlers.Any())
        {
          warningMessage = string.Format(CultureInfo.InvariantCulture, "Service mapping is not imported for {0}, no service handlers exist for {1}", executable.Identifier, engine.Identifier);
        }
      }
      else
      {
        // An existing mapping is left unchanged and reported as a warning, not an error.
        warningMessage = string.Format(CultureInfo.InvariantCulture, "Service Mapping is not overwritten for {0} - {1}, already exist.", ServiceIdentifier, EngineIdentifier);
      }

      return warningMessage;
    }
  }
}
