namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using Application;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using CommonDragDropServices;
    using Data;
    using FoundationEssentials.ClientNotification;
    using Instantiation;
    using Interfaces;
    using Project;
    using Project.Notifications;
    using ServiceCommunication;
    using Source;
    using Templatization;
    using Utilities;

    /// <summary>
    /// The instance facet view model for assignment editor.
    /// </summary>
    public class InstanceFacetViewModel : ViewModelBase, IDragSource, IDesignedObject, INotifiable, IContextualHelpItem
    {
        private readonly InstanceFacet instanceFacet;
        private bool iscandidateCalculationRequired;
        private bool ispresent;
        private bool isTaskTypeComboBoxVisible;
        private bool isEditNewContainerCell;
        private bool isHitTestVisibleOnTreeRow;
        private bool isChildIdentifierTemplate;

        private JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design.GraphicDesign graphicDesign;
        private AssignedInstances instanceInformation;

        /// <summary>
        /// Gets the instance name this facet belongs to.
        /// </summary>
        public string Identifier => this.instanceFacet.Instance.Identifier;

        /// <summary>
        /// Gets value indicating whether instance facet is usable.
        /// </summary>
        public bool IsEnabled => this.instanceFacet.IsEnabled;

        /// <summary>
        /// Gets the template identifier this instance is based on.
        /// </summary>
        public string TemplateIdentifier => this.instanceFacet.Instance.Template.Identifier;

        /// <summary>
        /// Gets the template version this instance is based on.
        /// </summary>
        public string TemplateVersion => this.instanceFacet.Instance.Template.Version.ToString();

        /// <summary>
        /// Gets the instanceIdentifier.
        /// </summary>
        public string InstanceIdentifier => this.instanceFacet.InstanceIdentifier;

        /// <summary>
        /// Gets the identifier for the template the facet is based on.
        /// </summary>
        public string FacetTemplate => this.instanceFacet.Template.Identifier;

        /// <summary>
        /// Gets the path.
        /// </summary>
        public string Path => this.instanceFacet.ParentPath.Replace('|', '\\');

        /// <summary>
        /// Gets a value indicating whether this instance facet is already assigned to any task.
        /// </summary>
        public bool InUse => this.instanceFacet.UsageCount.Value > 0;

        /// <summary>
        /// Gets the state of the assignment.
        /// </summary>
        public FacetInUseState AssignmentState => this.InUse ? FacetInUseState.Assigned : FacetInUseState.NotAssigned;

        /// <summary>
        /// Gets the state of the candidate.
        /// </summary>
        public CandidateState CandidateState
        {
            // The candidate state is computed lazily on first read, because the project's assigned
            // instances may not be ready when the view model is built. After that, assignment
            // notifications keep it current.
            get
            {
                if (this.iscandidateCalculationRequired)
                {
                    this.CalculateCandidate();
                }

                // A facet that is not yet assigned to its instance is reported as a candidate.
                // Done means it already appears in that instance's facet keys.
                return this.ispresent ? CandidateState.Done : CandidateState.Candidate;
            }
        }

        /// <summary>
        /// Looks up the instance's entry in the project's assigned instances by instance key, then
        /// checks whether this facet's key is in it. If no entry exists, the facet is a candidate.
        /// The flag is cleared afterwards, so the lookup runs only once per view model.
        /// </summary>
        private void CalculateCandidate()
        {
            this.instanceInformation = this.ProjectInformation.Project.InstanceHolder.AssignedInstances.FirstOrDefault(p => p.InstanceKey == this.instanceFacet.Instance.UId.Id);

            // A missing instance entry counts the same as an entry that lacks this facet. Both
            // leave ispresent false.
            this.ispresent = (this.instanceInformation != null) && this.instanceInformation.FacetKeys.Contains(this.instanceFacet.UId.Id);

            // Clearing this flag stops a later read from overwriting a value that
            // ProcessInstanceFacetAssigned has set.
            this.iscandidateCalculationRequired = false;
        }

        /// <summary>
        /// Gets the value indicating whether facet type is supported by current PWA.
        /// </summary>
        public bool IsSupported => this.ProjectInformation.IsTemplateTypeSupported(this.instanceFacet.Template);

        /// <summary>
        /// Gets or sets a value indicating whether the Instance Facet presents a CheckBox column in a Tree Grid View.
        /// </summary>
        public bool IsCheckBoxVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Instance Facet presents a ConnectionTask Reference Column.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTaskTypeComboBoxVisible
        {
            get
            {
                return this.isTaskTypeComboBoxVisible;
            }

            set
            {
                if (this.isTaskTypeComboBoxVisible != value)
                {
                    this.isTaskTypeComboBoxVisible = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.IsTaskTypeComboBoxVisible));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Instance Container Column presents itself in edit mode.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsEditNewContainerCell
        {
            get
            {
                return this.isEditNewContainerCell;
            }

            set
            {
                if (this.isEditNewContainerCell != value)
                {
                    this.isEditNewContainerCell = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.IsEditNewContainerCell));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tree row is hit test visible.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsHitTestVisibleOnTreeRow
        {
            get
            {
                return this.isHitTestVisibleOnTreeRow;
            }

            set
            {
                if (this.isHitTestVisibleOnTreeRow != value)
                {
                    this.isHitTestVisibleOnTreeRow = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.IsHitTestVisibleOnTreeRow));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this Instance Facet can be searched by identifier value.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsChildIdentifierTemplate
        {
            get
            {
                return this.isChildIdentifierTemplate;
            }

            set
            {
                if (this.isChildIdentifierTemplate != value)
                {
                    this.isChildIdentifierTemplate = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.IsChildIdentifierTemplate));
                }
            }
        }

        /// <summary>
        /// Gets or sets the design template of the instance facet item.
        /// </summary>
        public JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design.DesignObject InstanceFacetDesign { get; set; }

        /// <summary>
        /// Gets or sets the design template of the instance item.
        /// </summary>
        public JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design.DesignObject InstanceDesign { get; set; }

        /// <summary>
        /// Gets or sets graphic design of the instance facet item.
        /// </summary>
        public JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design.GraphicDesign GraphicDesign
        {
            get
            {
                return this.graphicDesign;
            }

            set
            {
                this.graphicDesign = value;
                this.RaiseViewModelPropertyChanged(() => this.GraphicDesign);
            }
        }

        private IProjectInformation ProjectInformation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceFacetViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="projectInformation">The projectInformation.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="isSubscriptionRequired">Indicates whether subscriber should be registered.</param>
        public InstanceFacetViewModel(InstanceFacet model, IProjectInformation projectInformation, IViewFrame frame, bool isSubscriptionRequired = true)
            : base(model, frame)
        {
            // The field must be set before the property setters below run, because the getters
            // read through it.
            this.instanceFacet = model;
            this.ProjectInformation = projectInformation;
            // Candidate state is deferred to the first read of CandidateState rather than computed
            // here.
            this.iscandidateCalculationRequired = true;
            this.IsCheckBoxVisible = false;
            this.IsEditNewContainerCell = false;
            this.IsHitTestVisibleOnTreeRow = false;
            this.IsTaskTypeComboBoxVisible = false;
            // This is the only display flag that starts out true. The other flags default to
            // hidden or non-interactive until the pane enables them.
            this.IsChildIdentifierTemplate = true;

            // GraphicDesign and InstanceFacetDesign are both resolved from the facet template.
            // InstanceDesign is resolved from the owning instance's template.
            this.GraphicDesign = frame.Content.Graphics.GetGraphicDesign(model.Template);
            this.InstanceDesign = new DesignObject(this.Frame, frame.Content.Graphics.GetGraphicDesign(model.Instance.Template));
            this.InstanceFacetDesign = new DesignObject(this.Frame, frame.Content.Graphics.GetGraphicDesign(model.Template));

            // Pass false for short-lived view models that should not hold event handlers or a
            // publisher subscription. CleanUpmanagedResources unsubscribes either way.
            if (isSubscriptionRequired)
            {
                this.instanceFacet.PropertyChanged += this.InstanceFacetPropertyChanged;
                this.instanceFacet.Instance.PropertyChanged += this.InstancePropertyChanged;
                // InUse is raised from two places: a change to UsageCount itself, and a value
                // change inside the UsageCount object.
                this.instanceFacet.UsageCount.PropertyChanged += this.UsageCountPropertyChanged;

                // The view model registers itself with the global publisher. It stays reachable
                // until CleanUpmanagedResources unsubscribes it.
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<InstanceFacetAssigned>(this);
                }
        }

        private void UsageCountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // InUse is derived from UsageCount.Value > 0. AssignmentState follows InUse but is not
            // raised separately.
            this.RaiseViewModelPropertyChanged(() => this.InUse);
            }

        /// <summary>
        /// Instances the property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        public void InstancePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is compared with this view model's Identifier name. This only
            // matches because Instance exposes a property with the same name.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.Identifier))
            {
                this.RaiseViewModelPropertyChanged(() => this.Identifier);
                }
            }

        /// <summary>
        /// Instances the facet property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        public void InstanceFacetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InstanceFacet.UsageCount))
            {
                this.RaiseViewModelPropertyChanged(() => this.InUse);
            }
        }

        /// <summary>
        /// Clean up all managed resources present in this class.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // These detach calls mirror the subscriptions in the constructor. Removing a handler
            // that was never added has no effect, so this is also fine when isSubscriptionRequired
            // was false.
            this.instanceFacet.PropertyChanged -= this.InstanceFacetPropertyChanged;
            this.instanceFacet.Instance.PropertyChanged -= this.InstancePropertyChanged;
            this.instanceFacet.UsageCount.PropertyChanged -= this.UsageCountPropertyChanged;

            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>The data.</returns>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        /// <summary>
        /// Notifies about specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Notify(NotificationItemBase message)
        {
            // Any other notification type is ignored.
            if (message is InstanceFacetAssigned facetAssigned)
        {
                this.ProcessInstanceFacetAssigned(facetAssigned);
            }
        }

        private void ProcessInstanceFacetAssigned(InstanceFacetAssigned instanceFacetAssigned)
        {
            // The facet key and the project key must both match. The publisher is global, so the
            // same facet key could arrive for a different open project.
            if ((instanceFacetAssigned.InstanceFacetKey == ((InstanceFacet)this.Model).UId.Id) && (this.ProjectInformation.Project.Key == instanceFacetAssigned.ProjectKey))
            {
                // The notification's value replaces the cached state directly. No recalculation
                // takes place.
                this.ispresent = instanceFacetAssigned.IsAssigned;
                this.RaiseViewModelPropertyChanged(() => this.CandidateState);
            }
        }

        /// <summary>
        /// Gets the target.
        /// </summary>
        /// <returns>Get the target.</returns>
        public object GetTarget()
        {
            return this;
        }
    }
}
