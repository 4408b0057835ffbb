/*
 * Presents one element of an instance as a node in the instance editor tree. It wraps the model's
 * InstanceStruct and builds child element view models for exposed elements whose parent path
 * equals its own full path. It also builds parameter view models that ParameterHelper returns for
 * that path. Selection changes are not written to the model here: UpdateProperty records update
 * arguments on the frame and sends a property-triggered command to the domain object service.
 * Parameter counts are recomputed from the instance and pushed up the parent chain, and the first
 * selection change marks the frame's instance as modified unless the frame is locked for view.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    using Application.Commands;
    using Branding;
    using ClientEssentials.CustomCollections;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using CommonDragDropServices;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using Instantiation;
    using Resources;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;
    using Utilities;

    public class ElementViewModel : ItemViewModel, IDesignedObject, IContextualHelpProvider, IDropTarget, IFeedbackProvider
    {
        private readonly InstanceStruct element;
        private readonly Instance instance;
        private readonly string fullPath;
        /// <summary>
        /// Baseline selection value captured at construction and replaced by ResetInitialValue;
        /// IsElementSelectionModified compares the current value against it.
        /// </summary>
        private bool initialElementSelectionValue;

        public ElementViewModel(BaseEntity model, BaseItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            // The model must be an InstanceStruct; any other BaseEntity makes this cast throw
            // InvalidCastException.
            this.element = (InstanceStruct)this.Model;
            this.initialElementSelectionValue = this.element.SelectionParameterValue;
            this.instance = this.element.Instance;
            this.GraphicDesign = view.Content.Graphics.GetGraphicDesign(this.element.Template);
            // The full path is computed once and keys every later lookup here: leaf check,
            // parameter counts, child elements, parameters and update arguments.
            this.fullPath = PathHelper.GetFullPath(this.element);
            this.LeafItem = ParameterHelper.IsLeafElement(this.instance, this.fullPath);
            this.SetParameterCount();
            // Children are created in the constructor through the view model factory, so building
            // one element also builds the child element view models it yields.
            this.LoadElement();
        }

        public GraphicDesign GraphicDesign { get; set; }

        /// <summary>
        /// True while the current selection differs from the baseline; e.g. baseline false and
        /// value true gives true, and setting the value back to false gives false again.
        /// </summary>
        public bool IsElementSelectionModified
        {
            get
            {
                if (this.initialElementSelectionValue != this.element.SelectionParameterValue)
                {
                    return true;
                }

                return false;
            }
        }

        public override string Identifier
        {
            get { return this.element.Identifier; }
        }

        public override string Description
        {
            get { return this.element.Description; }
        }

        public string TemplateIdentifier
        {
            get
            {
                return this.element.Template.Identifier;
            }
        }

        public string TemplateVersion
        {
            get
            {
                return this.element.Template.Version.ToString();
            }
        }

        public string TemplateDescription
        {
            get
            {
                return this.element.Template.Description;
            }
        }

        public string ParentPath
        {
            get
            {
                return this.element.ParentPath;
            }
        }

        public string ElementFullPath
        {
            get
            {
                return this.fullPath;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.element.IsEnabled;
            }
        }

        public bool SelectionParameterValue
        {
            get
            {
                return this.element.SelectionParameterValue;
            }

            // The model is not changed here; when the value differs from IsEnabled, an update goes
            // through UpdateProperty under the member name IsEnabled, and a value equal to
            // IsEnabled sends nothing.
            set
            {
                if (this.element.IsEnabled != value)
                {
                    this.UpdateProperty(() => this.IsEnabled, CommandInvokingEnvironments.ViewModel, value);
                }
            }
        }

        public bool IsParentEnabled
        {
            get
            {
                // Reports false while the frame is locked for view, even if the model's parent is
                // enabled.
                return this.element.IsParentEnabled && !((FrameViewModel)Frame.Content).LockedForView;
            }
        }

        public bool IsOptional
        {
            get
            {
                return this.element.IsOptional;
            }
        }

        public bool HasParameters
        {
            get
            {
                return ParameterHelper.HasParameters(this.instance, this.fullPath);
            }
        }

        /// <summary>
        /// The topic comes from the owning instance's template identifier and version, not from the
        /// element's own template, so every element of one instance gets the same help context.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var helpTopicLocatedInPath = this.instance.Template.Identifier;
            return new HelpContext(helpTopicLocatedInPath, true, this.instance.Template.Version.ToString());
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// Only drags whose source is IDragDropToOpenFrame get an explicit invalid status with the
        /// drop error text; other sources get a DragStatus left at its defaults.
        /// </summary>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus dragDropStatus = new DragStatus();
            if (dragDropInformation.DragSource is IDragDropToOpenFrame)
            {
                dragDropStatus.Information = ApplicationTextResources.DropError;
                dragDropStatus.ShowInformation = true;
                dragDropStatus.DragDropValid = false;
            }

            return dragDropStatus;
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
        }

        /// <summary>
        /// Refuses every drop regardless of the information passed.
        /// </summary>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            return new DragStatus { DragDropValid = false };
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Suppression is OK here.")]
        protected override CommandInvocation UpdateProperty<T>(Expression<System.Func<T>> propertyExpression, CommandInvokingEnvironments commandInvokingEnvironment, object newPropertyValue, object oldPropertyValue = null)
        {
            // Only a member access body is accepted; e.g. () => this.IsEnabled yields the name
            // IsEnabled, and any other expression throws ArgumentException.
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new System.ArgumentException(ApplicationTextResources.PropertyNotFoundException);
            }

            // The arguments identify the change by member name and element full path, and they are
            // added to the frame's UpdateArguments list before the command runs, so they are
            // recorded even if the command faults.
            var updateArgs = new UpdateElementSelectionArgs
            {
                Expression = memberExpression.Member.Name,
                Path = this.fullPath,
                OldValue = oldPropertyValue,
                NewValue = newPropertyValue
            };

            ((FrameViewModel)Frame.Content).UpdateArguments.Add(updateArgs);

            // Sends a property-triggered command for the owning instance; faults are routed to
            // HandleServerInternalFault, and the invocation is returned to the caller.
            var serviceInvocation = this.Frame.DomainObjectService.TryExecuteCommandUsingTrigger(this.element.Instance, CommandTriggers.Property, updateArgs, commandInvokingEnvironment);
            serviceInvocation.HandleFaults(this.HandleServerInternalFault);
            return serviceInvocation;
        }

        /// <summary>
        /// Makes the current selection the new baseline, so IsElementSelectionModified reads false
        /// until the next change.
        /// </summary>
        internal void ResetInitialValue()
        {
            this.initialElementSelectionValue = this.element.SelectionParameterValue;
        }

        /// <summary>
        /// Reloads the frame's session first, then reports the fault under the product name.
        /// </summary>
        private void HandleServerInternalFault(Result result)
        {
            ((FrameViewModel)Frame.Content).ReloadSession();
            this.HandleFault(result, BrandingResourceMapper.ProductName, "Application");
        }

        /// <summary>
        /// Recomputes this element's counts, then asks the parent to do the same, so a change
        /// climbs the tree. The parent must be an ItemViewModel or the cast throws, and a parent
        /// that keeps the empty base method ends the climb.
        /// </summary>
        public override void UpdateParameterCount()
        {
            this.SetParameterCount();
            ((ItemViewModel)this.ParentItemViewModel).UpdateParameterCount();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            // Only the first SelectionParameterValue change sets InstanceModified, and nothing is
            // set while the frame is locked for view.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.SelectionParameterValue) && !((FrameViewModel)Frame.Content).InstanceModified && !((FrameViewModel)Frame.Content).LockedForView)
            {
                ((FrameViewModel)Frame.Content).InstanceModified = true;
            }
        }

        private void SetParameterCount()
        {
            // Counts are read from the instance for this element's full path; each assignment
            // below goes through a setter that raises a change notification.
            ParameterCountInfo paramFamilyInfo = ParameterHelper.GetParametersCountInfo(this.instance, this.fullPath);
            this.ModifiedParameterCount = paramFamilyInfo.ModifiedParameterCount;
            this.TotalParameterCount = paramFamilyInfo.TotalParameterCount;
            this.OwnParameterModified = paramFamilyInfo.OwnParameterModified;
        }

        private void LoadElement()
        {
            var currentElementPath = this.fullPath;
            // Picks exposed elements that have an exposed parameter and whose parent path equals
            // this element's path, in ascending Order; the path is held in a local for use in the
            // lambda.
            foreach (var exposedElement in this.instance.ExposedElements.Where(elem => elem.HasExposedParameter).OrderBy(e => e.Order).Where(p => p.ParentPath == currentElementPath))
            {
                this.Elements.Add((ElementViewModel)this.Frame.ViewModelFactory.CreateViewModel(exposedElement, this.Frame, null, new ViewModelExtraConstructionStateInfo { Owner = this }));
            }
        }

        /// <summary>
        /// Prepares the inner parameter collection, fills it with one view model per parameter
        /// ParameterHelper returns for this path, and returns that same collection.
        /// </summary>
        protected override SuspendableObservableCollection<ParameterViewModel> LoadParameters()
        {
            this.InitializeInnerParameters();
            foreach (var exposedParameter in ParameterHelper.GetParameters(this.instance, this.fullPath))
            {
                this.InnerParameters.Add((ParameterViewModel)this.Frame.ViewModelFactory.CreateViewModel(exposedParameter, this.Frame, null, new ViewModelExtraConstructionStateInfo { Owner = this }));
            }

            return this.InnerParameters;
        }
    }
}
