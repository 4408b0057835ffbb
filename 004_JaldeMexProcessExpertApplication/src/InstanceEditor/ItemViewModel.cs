/*
 * Base tree node for the instance editor that holds parameter count and leaf state for binding,
 * and refreshes counts when a parameter under its model changes. It subscribes to
 * ParameterModifiedNotification on construction and unsubscribes during cleanup. Notify calls the
 * overridable UpdateParameterCount, which does nothing here, only when the notification's parent
 * key matches the model's key.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    using Application.Notifications;
    using ClientEssentials.UIFramework;
    using FoundationEssentials.ClientNotification;
    using Instantiation;
    using ServiceCommunication;

    public class ItemViewModel : BaseItemViewModel, INotifiable
    {
        private string modifiedParameterCount;
        private bool ownParameterModified;
        private bool leafItem;
        private string totalParameterCount;

        public ItemViewModel(BaseEntity model, BaseItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            // The subscription stays registered with the publisher until CleanUpUnmanagedResources
            // runs.
            ClientContext.Instance
                    .Host
                    .CommunicationObject
                    .NotificationPublisher.Subscribe<ParameterModifiedNotification>(this);
        }

        /// <summary>
        /// Counts are kept as strings, and each setter raises a change notification even when the
        /// value is unchanged.
        /// </summary>
        public string ModifiedParameterCount
        {
            get
            {
                return this.modifiedParameterCount;
            }

            set
            {
                this.modifiedParameterCount = value;
                this.RaiseViewModelPropertyChanged(() => this.ModifiedParameterCount);
            }
        }
        public string TotalParameterCount
        {
            get
            {
                return this.totalParameterCount;
            }

            set
            {
                this.totalParameterCount = value;
                this.RaiseViewModelPropertyChanged(() => this.TotalParameterCount);
            }
        }
        public bool OwnParameterModified
        {
            get
            {
                return this.ownParameterModified;
            }

            set
            {
                this.ownParameterModified = value;
                this.RaiseViewModelPropertyChanged(() => this.OwnParameterModified);
            }
        }

        public bool LeafItem
        {
            get
            {
                return this.leafItem;
            }

            set
            {
                this.leafItem = value;
                this.RaiseViewModelPropertyChanged(() => this.LeafItem);
            }
        }

        /// <summary>
        /// Empty by default; ElementViewModel overrides it to recompute its counts and forward the
        /// call to its parent.
        /// </summary>
        public virtual void UpdateParameterCount()
        {
        }

        public void Notify(NotificationItemBase message)
        {
            var modifiedMessage = message as ParameterModifiedNotification;
            if (modifiedMessage != null)
            {
                var parentEntity = this.Model as BaseEntity;
                // Ignores notifications for other entities, and any model that is not a
                // BaseEntity.
                if (parentEntity != null && modifiedMessage.ParameterParentKey == parentEntity.Key)
                {
                    this.UpdateParameterCount();
                }
            }
        }

        protected override void CleanUpUnmanagedResources()
        {
            base.CleanUpUnmanagedResources();
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
        }        
    }
}
