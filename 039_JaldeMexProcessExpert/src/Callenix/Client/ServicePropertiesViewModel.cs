namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using CommonResources.Resources;
    using ClientEssentials.UIFramework;

    /// <summary>
    /// Service Properties View Model.
    /// </summary>
    public class ServicePropertiesViewModel : PropertiesViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Service Properties ViewModel.
        /// </summary>
        /// <param name="serviceViewModel">The service view model.</param>
        public ServicePropertiesViewModel(IViewModel serviceViewModel)
            : base(serviceViewModel, false)
        {
        } // ServicePropertiesViewModel()

        /// <summary>
        /// Determines whether this instance can handle the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// Gets the help context related to the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// A help context string for the specified <paramref name="item" />; or null, if there is no information available.
        /// </returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Order matters: device types are tested first, then ports, and anything else falls
            // back to the generic service topic.
            if (this.ViewModel is IoDeviceViewModel || this.ViewModel is DiskIoDeviceViewModel || this.ViewModel is CicodeIoDeviceViewModel)
            {
                return new HelpContext("PE.IoDevicesProperties", false);
            }

            if (this.ViewModel is PortViewModel)
            {
                return new HelpContext("PE.PortProperty", false);
            }

            // Fallback for every other view model, including a null ViewModel, since the is checks
            // are all false then.
            return new HelpContext("PE.ServiceEntity", false);
        }
    } // class ServicePropertiesViewModel
} // namespace JaldeMex.ProcessExpert.Vjc.Client
