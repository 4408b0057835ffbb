/*
 * Stores a service handler and its engine as identifiers and type names so the pair can be written
 * out and later resolved back to live objects. The constructor records the handler's identity and
 * takes the record's hash from the handler's Key. Write emits the engine's runtime type name and
 * identifier, plus the handler fields. Read restores those strings, then searches every
 * EthernetBaseEntity for one whose full type name and identifier both match, uses it as the
 * engine, and binds and tries to lock the matching handler.
 */
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
    /// <summary>
    /// class for Service Handler Metadata for SFC.
    /// </summary>
    public class ServiceHandlerRecord : IExternalizable
    {
        #region Private Fields

        /// <summary>
        /// Fixed at construction from the handler's Key; Read never changes it, so a record keeps
        /// the hash of the handler it was built from.
        /// </summary>
        private readonly int hashCode;
        #endregion

        #region Public Properties
        public string EngineIdentifier { get; set; }
        /// <summary>
        /// Filled only by Read; Write takes the type name from Engine instead, so Engine must be
        /// set before writing.
        /// </summary>
        public string EngineType { get; set; }
        public ServiceHandler ServiceHandler { get; set; }
        public string ServiceHandlerIdentifier { get; set; }
        public string ServiceHandlerParentIdentifier { get; set; }
        public string ServiceHandlerType { get; set; }
        public IEngine Engine { get; set; }
        #endregion

        #region Constructor

        public ServiceHandlerRecord(ServiceHandler serviceHandler, IEngine engine)
        {
            Engine = engine;
            hashCode = (int)serviceHandler.Key;
            ServiceHandlerIdentifier = serviceHandler.Identifier;
            ServiceHandlerType = serviceHandler.GetType().FullName;
            // Requires the handler to have a Parent; its identifier is one of the three keys Read
            // matches on.
            ServiceHandlerParentIdentifier = serviceHandler.Parent.Identifier;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the hash code for this object.
        /// </summary>
        /// <returns>
        /// Hash code.
        /// </returns>
        public override int GetHashCode()
        {
            return hashCode;
        }

        /// <summary>
        /// Writes data to the data store.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(IWriter writer)
        {
            writer.Write("EngineType", Engine.GetType().FullName);
            writer.Write("EngineIdentifier", Engine.Identifier);
            writer.Write("ServiceHandlerIdentifier", ServiceHandlerIdentifier);
            writer.Write("ServiceHandlerType", ServiceHandlerType);
            writer.Write("ServiceHandlerParentIdentifier", ServiceHandlerParentIdentifier);
        }

        /// <summary>
        /// Reads data from the data store.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(IReader reader)
        {
            EngineType = reader.Read<string>("EngineType");
            EngineIdentifier = reader.Read<string>("EngineIdentifier");
            ServiceHandlerIdentifier = reader.Read<string>("ServiceHandlerIdentifier");
            ServiceHandlerType = reader.Read<string>("ServiceHandlerType");
            ServiceHandlerParentIdentifier = reader.Read<string>("ServiceHandlerParentIdentifier");
            // If several entities match, each later one overwrites Engine. ServiceHandler keeps
            // its previous value when no handler on the engine matches.
            foreach (EthernetBaseEntity eth in SvcExecutionContext.Current.DataProvider.All<EthernetBaseEntity>())
            {
                if (eth.GetType().FullName == EngineType && eth.Identifier == EngineIdentifier)
                {
                    Engine = (IEngine)eth;
                    foreach (ServiceHandler serviceHandler in
                        Engine.ServiceHandlers.Where(
                            serviceHandler => serviceHandler.Identifier == ServiceHandlerIdentifier && serviceHandler.GetType().FullName == ServiceHandlerType &&
                                              serviceHandler.Parent.Identifier == ServiceHandlerParentIdentifier))
                    {
                        ServiceHandler = serviceHandler;
                        // The matched handler is locked with the reason text "Lock for Import".
                        // The break ends only the handler loop, so the outer scan over entities
                        // continues.
                        ServiceHandler.TryLockForModification("Lock for Import", true);
                        break;
                    }
                }
            }

        }
        #endregion
    }
}
