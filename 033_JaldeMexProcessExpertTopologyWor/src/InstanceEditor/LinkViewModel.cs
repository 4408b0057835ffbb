using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    /// <summary>
    ///     ViewModel extension for <see cref="InterfaceLink" />
    /// </summary>
    public class LinkViewModel : BaseItemViewModel
    {
        /// <summary>
        ///     memeber storing the link instance
        /// </summary>
        private readonly InterfaceLink link;

        /// <summary>
        ///     memeber storing the source instance
        /// </summary>
        private readonly ITemplatizedTopologyEntity sourceInstance;

        /// <summary>
        ///     Constructor
        /// </summary>
        /// <param name="model">Link Entity</param>
        /// <param name="sourceInstance">Source Instance</param>
        /// <param name="view">View element owner of the view</param>
        public LinkViewModel(Entity model, ITemplatizedTopologyEntity sourceInstance, IViewFrame view)
            : base(model, null, view)
        {
            // The cast throws InvalidCastException when the entity is not an InterfaceLink, so
            // callers must pass only link entities.
            link = (InterfaceLink)model;
            this.sourceInstance = sourceInstance;
            // The grid gets exactly one row, which holds the properties of this link.
            LinkInnerItems = new ObservableCollection<LinkPropertiesViewModel>
            {
                new LinkPropertiesViewModel(this)
            };
        }

        /// <summary>
        ///     Gets the identifier
        /// </summary>
        public override string Identifier
        {
            get { return link.Identifier; }
        }

        /// <summary>
        ///     Gets the destination instance of the link
        /// </summary>
        public string DestinationInstance
        {
            get
            {
                // The link may have been stored with this instance at either end; comparing
                // identifiers picks the far end, so the grid never shows the current instance as
                // its own partner.
                if (link.DestinationInstance.Identifier == sourceInstance.Identifier)
                {
                    return link.SourceInstance.Identifier;
                }
                return link.DestinationInstance.Identifier;
            }
        }

        /// <summary>
        ///     Gets the source interface port reference
        /// </summary>
        public string Role
        {
            get
            {
                // Same orientation test as DestinationInstance: the port shown is always the one
                // on the current instance's side, taken from the destination interface when this
                // instance is the link's destination.
                if (link.DestinationInstance.Identifier == sourceInstance.Identifier)
                {
                    return link.DestinationInterface.Port.Identifier;
                }
                return link.SourceInterface.Port.Identifier;
            }
        }

        /// <summary>
        ///     Gets the source interface instance id
        /// </summary>
        public string SourceInterfaceIdentifier
        {
            // Unlike Role, this is not oriented and always reports the link's stored source
            // interface.
            get { return link.SourceInterface.Identifier; }
        }

        /// <summary>
        ///     This member store the inner items to show in the grid
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "it is used in xaml")]
        public ObservableCollection<LinkPropertiesViewModel> LinkInnerItems { get; set; }
    }
}
