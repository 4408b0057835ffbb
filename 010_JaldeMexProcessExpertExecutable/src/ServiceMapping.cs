/*
 * Links a service of a project to a service handler of an engine, and persists that link as type
 * names and identifiers. Write records the engine's runtime type and identifier, the handler's
 * identifier, type and parent identifier, and the service's type, identifier and project
 * identifier. Read scans all EthernetBaseEntity objects for the engine, searches that engine's
 * ServiceHandlers for the handler, then scans the project's Services for the service. Unlike the
 * other reference properties, Engine wraps its value in a new Reference each time it is set.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Executable
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;

    using Data;

    using Project;

    using Topology;

    /// <summary>
    /// Correspondance between a service of the project and a service handler of an engine.
    /// Persistency is handled by the Read/Write methods.
    /// </summary>
    [Persistible]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type ServiceMapping.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
    public class ServiceMapping : Mapping
    {
        [DataMember(Name = "ServiceHandler")]
        [Persistent]
        private Reference<ServiceHandler> serviceHandlerReference;
        [DataMember(Name = "PeService")]
        [Persistent]
        private Reference<PeService> peServiceReference;
        /// <summary>
        /// The Engine property builds this reference explicitly through the constructor and unwraps
        /// it through Value.
        /// </summary>
        [DataMember(Name = "Engine")]
        [Persistent]
        private Reference<IEngine> engineReference;

        /// <summary>
        /// Gets or sets the reference <see cref="ServiceHandler"/>.
        /// </summary>
        [Persistent]
        public ServiceHandler ServiceHandler
        {
            get
            {
                return this.serviceHandlerReference;
            }

            set
            {
                if (this.serviceHandlerReference != value)
                {
                    ServiceHandler oldValue = this.serviceHandlerReference;
                    this.serviceHandlerReference = value;
                    this.OnModified("ServiceHandler", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the reference <see cref="PeService"/>.
        /// </summary>
        [Persistent]
        public PeService PeService
        {
            get
            {
                return this.peServiceReference;
            }

            set
            {
                if (this.peServiceReference != value)
                {
                    PeService oldValue = this.peServiceReference;
                    this.peServiceReference = value;
                    this.OnModified("PeService", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the reference <see cref="IEngine"/>.
        /// </summary>
        [Persistent]
        public IEngine Engine
        {
            get
            {
                // A null field yields a null engine instead of throwing.
                return this.engineReference?.Value;
            }

            set
            {
                // A fresh Reference wraps the incoming value for the comparison, and another one
                // is stored when they differ; the previous engine is read through Value, or is
                // null if no reference was set.
                if (this.engineReference != new Reference<IEngine>(value))
                {
                    IEngine oldValue = this.engineReference?.Value;
                    this.engineReference = new Reference<IEngine>(value);
                    this.OnModified("Engine", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Reads the mapping and resolves the engine, service handler and service it refers to.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(Data.Externalization.IReader reader)
        {
            base.Read(reader);

            string lEngineType = reader.Read<string>("EngineType");
            string lEngineIdentifier = reader.Read<string>("EngineIdentifier");

            string lServiceHandlerIdentifier = reader.Read<string>("ServiceHandlerIdentifier");
            string lServiceHandlerType = reader.Read<string>("ServiceHandlerType");
            string lServiceHandlerParentIdentifier = reader.Read<string>("ServiceHandlerParentIdentifier");

            // The loop has no break, so every entity is checked; if more than one has the stored
            // type name and identifier, the last one checked stays as Engine. If none matches,
            // Engine and ServiceHandler keep whatever they held before Read.
            foreach (EthernetBaseEntity lEntity in FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider.All<EthernetBaseEntity>())
            {
                // Runtime type full name plus identifier match what Write stored; for example, two
                // engines sharing an identifier but of different types are told apart here.
                if (lEntity.GetType().FullName == lEngineType && lEntity.Identifier == lEngineIdentifier)
                {
                    this.Engine = (IEngine)lEntity;
                    // The handler must match identifier, runtime type and parent identifier; only
                    // the first match is taken, and a miss leaves ServiceHandler unchanged.
                    foreach (ServiceHandler lServiceHandler in this.Engine.ServiceHandlers.Where(serviceHandler => serviceHandler.Identifier == lServiceHandlerIdentifier && serviceHandler.GetType().FullName == lServiceHandlerType && serviceHandler.Parent.Identifier == lServiceHandlerParentIdentifier))
                    {
                        this.ServiceHandler = lServiceHandler;
                        break;
                    }
                }
            }

            string lPeServiceType = reader.Read<string>("PeServiceType");
            string lPeServiceIdentifier = reader.Read<string>("PeServiceIdentifier");
            string lPeServiceProjectIdentifier = reader.Read<string>("PeServiceProjectIdentifier");

            // The service is looked up only among the Services of the first project whose
            // identifier equals the stored one.
            foreach (PeService lPeService in FoundationEssentials.Services.SvcExecutionContext.Current.DataProvider.Where<ProcessExpert.Project.Project>("Identifier = ?", new object[] { lPeServiceProjectIdentifier }).First().Services)
            {
                // The first service with the stored type name and identifier wins; if none
                // matches, PeService keeps its earlier value.
                if (lPeService.GetType().FullName == lPeServiceType && lPeService.Identifier == lPeServiceIdentifier)
                {
                    this.PeService = lPeService;
                    break;
                }
            }
        }

        /// <summary>
        /// Writes the identifiers needed to resolve the engine, service handler and service again.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public override void Write(Data.Externalization.IWriter writer)
        {
            base.Write(writer);
            // Engine, ServiceHandler with its Parent, and PeService with its Project are all
            // dereferenced, so each must be set before Write.
            writer.Write("EngineType", this.Engine.GetType().FullName);
            writer.Write("EngineIdentifier", this.Engine.Identifier);

            // need to distinguish 2 different services handled by the same engine
            writer.Write("ServiceHandlerIdentifier", this.ServiceHandler.Identifier);
            writer.Write("ServiceHandlerType", this.ServiceHandler.GetType().FullName);
            writer.Write("ServiceHandlerParentIdentifier", this.ServiceHandler.Parent.Identifier);

            writer.Write("PeServiceType", this.PeService.GetType().FullName);
            writer.Write("PeServiceIdentifier", this.PeService.Identifier);
            // The project identifier restricts Read's service search to that one project's
            // Services.
            writer.Write("PeServiceProjectIdentifier", this.PeService.Project.Identifier);
        }
    }
}
