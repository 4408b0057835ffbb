using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.ExternalRequest.ViewModels
{
    /// <summary>
    /// Represents View Model for System Type
    /// </summary>
    public class ExternalReferencesSystemItemViewModel : ExternalReferencesSystemViewModel
    {
        private readonly PeSystem system;

        /// <summary>
        /// Gets the PeSytem Model
        /// </summary>
        public PeSystem Model
        {
            get 
            {
                return this.system;
            }
        }

        /// <summary>
        /// Gets the system identifier
        /// </summary>
        public override string NameToShow
        {
            get
            {
                // If the lookup failed in the constructor, the namespace from the base class is
                // shown instead.
                if (this.system == null)
                {
                    return base.SystemNamespace;
                }
                return this.system.Identifier;
            }
        }

        /// <summary>
        /// Creates a new instance of system view model for the system type
        /// </summary>
        /// <param name="system">system to be associated with</param>
        /// <param name="viewFrame">view frame</param>
        public ExternalReferencesSystemItemViewModel(string system, IViewFrame viewFrame)
            : base(system, viewFrame)
        {
            // A query runs synchronously in the constructor, so each item built causes one server
            // round trip.
            IDomainObjectService service = new FrameWrapper(Frame, system, "Systems").DomainObjectService;
            GetSystemFromNamespace query = new GetSystemFromNamespace { Target = system };
            ResultObject<PeSystem> systemResult = service.ExecuteQuery(query).Result as ResultObject<PeSystem>;
            // On a failed or mistyped result the system stays null, Model returns null, and
            // NameToShow falls back.
            if (systemResult != null && systemResult.IsSuccess)
            {
                this.system = systemResult.Result;
            }
        }
    }
}
