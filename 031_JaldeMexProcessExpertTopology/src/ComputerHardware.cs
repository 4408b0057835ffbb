/*
 * An equipment type that reports its entity type as "Station Node" and builds service handlers
 * under itself through a caller-supplied factory. Create locks the root entity for modification,
 * runs the factory on this hardware, then adds the result to PhysicalResources. CanCreate lets an
 * optional predicate veto creation and passes its reason back.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Solver;

    /// <summary>
    /// Computer Type Equipment
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class ComputerHardware : Equipment, ICreatorEx<ServiceHandler, ComputerHardware>
    {
        #region Properties

        /// <summary>
        /// A human-readable name of this entity. DRO should use this name in its UI.
        /// </summary>
        public override string EntityType
        {
            get { return "Station Node"; }
        }

        #endregion

        #region Constructors

        public ComputerHardware(string identifier)
            : base(identifier)
        {
        }

        #endregion

        #region ICreatorEx<ServiceHandler,ComputerHardware> Members

        public ServiceHandler Create(System.Func<ComputerHardware, ServiceHandler> createHandler)
        {
            var lockReason = string.Format(CultureInfo.InvariantCulture, "creating {0}", "service handler");
            // The lock is taken before the factory runs, so both creating and adding the handler
            // happen under it.
            RootEntity.LockForModification(RootEntity.Identifier, lockReason, true);
            var createdHandler = createHandler(this);
            PhysicalResources.Add(createdHandler);
            return createdHandler;
        }

        public bool CanCreate(CanCreateHandler<ComputerHardware, ServiceHandler> canCreateHandler, out string cannotReason)
        {
            // An out parameter must be assigned on every path, including the short-circuit below.
            cannotReason = string.Empty;
            // A null predicate means no restriction, giving true with an empty reason. Otherwise
            // the predicate's result and its reason are returned.
            return canCreateHandler == null || canCreateHandler(this, out cannotReason);
        }

        #endregion
    }
}
