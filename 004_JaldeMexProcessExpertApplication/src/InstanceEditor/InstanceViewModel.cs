namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
    using JaldeMex.ProcessExpert.ClientEssentials.Interfaces;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.CommonDragDropServices;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Interfaces;
    using JaldeMex.ProcessExpert.Instantiation;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Utilities;

    /// <summary>
    /// View model of instance editor body
    /// </summary>
    public class InstanceViewModel : ItemViewModel, IDesignedObject, IContextualHelpProvider, IDropHandler
    {
        /// <summary>
        /// Application instance underlying this body view model.
        /// </summary>
        private readonly ApplicationInstance instance;
        
        /// <summary>
        /// Gets or sets GraphicDesign
        /// </summary>
        public GraphicDesign GraphicDesign { get; set; }

        /// <summary>
        /// Represents initial hierarchical property value
        /// </summary>
        private bool initialHierarchicalValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="view">The view.</param>
        public InstanceViewModel(BaseEntity model, IViewFrame view)
            : base(model, null, view)
        {
            // The cast fails for any model that is not an ApplicationInstance, so this view model
            // only ever wraps application instances.
            this.instance = (ApplicationInstance)this.Model;
            // The hierarchical flag is captured before any edits so IsHierarchicalValueModified
            // can compare against it; ResetInitialValues moves this baseline after a save.
            this.initialHierarchicalValue = this.instance.IsHierarchical;

            this.LeafItem = false;

            // Parameter counts and the graphic design must be set before elements are loaded,
            // because element view models are created with this object as their owner.
            this.SetParameterCount();
            this.GraphicDesign = view.Content.Graphics.GetGraphicDesign(this.instance.Template);
            this.LoadElement();
        }

        /// <summary>
        /// Gets a value indicating whether [is hierarchical value modified].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is hierarchical value modified]; otherwise, <c>false</c>.
        /// </value>
        public bool IsHierarchicalValueModified
        {
            get
            {
                // Toggling the flag twice brings it back to the captured value, which counts as
                // unmodified.
                if (this.initialHierarchicalValue != this.instance.IsHierarchical)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the identifier of this instance.
        /// </summary>
        /// <value>The identifier.</value>
        public override string Identifier
        {
            get
            {
                return this.instance.Identifier;
            }
        }

        /// <summary>
        /// Gets the description of this instance.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get
            {
                return this.instance.Description;
            }
        }

        /// <summary>
        /// Gets the template identifier.
        /// </summary>
        /// <value>
        /// The template identifier.
        /// </value>
        public string TemplateIdentifier
        {
            get
            {
                return this.instance.Template.Identifier;
            }
        }

        /// <summary>
        /// Gets the template description.
        /// </summary>
        /// <value>
        /// The template description.
        /// </value>
        public string TemplateDescription
        {
            get
            {
                return this.instance.Template.Description;
            }
        }

        /// <summary>
        /// Gets the template version.
        /// </summary>
        /// <value>
        /// The template version.
        /// </value>
        public string TemplateVersion
        {
            get
            {
                return this.instance.Template.Version.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get
            {
                return this.instance.IsValid;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether selection parameter is Value
        /// </summary>
        public bool SelectionParameterValue { get; set; }

        /// <summary>
        /// Gets a value indicating whether parent options is enabled
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "IsOptional property is binded in xaml")]
        public bool IsParentEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether optional is enabled
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "IsOptional property is binded in xaml")]
        public bool IsOptional
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is hierarchical].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is hierarchical]; otherwise, <c>false</c>.
        /// </value>
        public bool IsHierarchical
        {
            get
            {
                return this.instance.IsHierarchical;
            }

            set
            {
                var oldValue = this.IsHierarchical;
                // On failure the previous value is written back through this same setter, which
                // issues a second model update; the explicit property change notification then
                // refreshes the bound check box even if that update changes nothing.
                var invocation = this.UpdateProperty<bool>(() => this.IsHierarchical, CommandInvokingEnvironments.Model, value);

                invocation.HandleFaults((Result res) =>
                {
                    this.IsHierarchical = oldValue;
                    this.RaiseViewModelPropertyChanged<bool>(() => this.IsHierarchical);

                    ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                        this,
                        res.Fault.Message,
                        Resources.ApplicationTextResources.InstanceEditorHeader,
                        "Application",
                        MessageBoxButton.OK,
                        MessageBoxImage.Error,
                        MessageBoxResult.OK);
                });

                // Only a successful update marks the frame as modified, so a failed or rolled-back
                // toggle leaves the frame's unsaved flag untouched.
                invocation.ProceedWith((Result res) =>
                {
                    this.RaiseViewModelPropertyChanged<bool>(() => this.IsHierarchical);
                    var frame = (FrameViewModel)this.Frame.Content;
                    frame.InstanceModified = true;
                });
            }
        }

        /// <summary>
        /// Returns true if a parameter exists, if not it returns false.
        /// </summary>
        public bool HasParameters
        {
            get
            {
                return ParameterHelper.HasParameters(this.instance, string.Empty);
            }
        }

        /// <summary>
        /// Update the Parameter Count
        /// </summary>
        public override void UpdateParameterCount()
        {
            this.SetParameterCount();
        }

        /// <summary>
        /// Override this when a property in the model changes and
        /// you need to do something with it.
        /// </summary>
        /// <param name="sender">The object that the event was raised on..</param>
        /// <param name="e">The event args that contains the property that was changed.</param>
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var frame = (FrameViewModel)this.Frame.Content;
            var applicationInstance = (ApplicationInstance)sender;

            // IsValid changes are raised directly and not passed to the base handler; all other
            // property names go to the base handler.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.IsValid))
            {
                this.RaiseViewModelPropertyChanged(() => this.IsValid);
            }
            else
            {
                base.OnModelPropertyChanged(sender, e);
            }

            // Description and Identifier changes both rebuild the domain identifier and tooltip
            // after the model has committed the change.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => applicationInstance.Description))
            {
                // Set the domain identifier and tooltip after post-commit event.
                frame.ConstructDomainIdentifierWithToolTip(applicationInstance);
            }

            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.Identifier))
            {
                // The modified flag is only raised outside lock-for-view mode; in that mode the
                // title also stays without the trailing asterisk.
                if (frame.InstanceModified == false && frame.LockedForView == false)
                {
                    // No instance modification and not in lock for view mode.
                    frame.InstanceModified = true;
                }

                // For example, an identifier "Pump01" gives the title "Pump01*" when editable and
                // "Pump01" when locked for view.
                frame.Title = frame.LockedForView ? applicationInstance.Identifier : string.Format(CultureInfo.CurrentUICulture, "{0}*", applicationInstance.Identifier);

                // Set the domain identifier and tooltip after post-commit event.
                frame.ConstructDomainIdentifierWithToolTip(applicationInstance);
            }
        }

        /// <summary>
        /// Sets the parameter count.
        /// </summary>
        private void SetParameterCount()
        {
            var parameterInfo = ParameterHelper.GetParametersCountInfo(this.instance, string.Empty);
            this.ModifiedParameterCount = parameterInfo.ModifiedParameterCount;
            this.TotalParameterCount = parameterInfo.TotalParameterCount;
            this.OwnParameterModified = parameterInfo.OwnParameterModified;
        }

        /// <summary>
        /// Load the element.
        /// </summary>
        private void LoadElement()
        {
            // Only top-level exposed elements with an exposed parameter are added here, in
            // ascending Order; elements with a non-blank ParentPath are skipped at this level.
            foreach (var element in this.instance.ExposedElements.Where(elem => elem.HasExposedParameter).OrderBy(e => e.Order).Where(p => string.IsNullOrWhiteSpace(p.ParentPath)))
            {
                // The factory result is cast with "as", so a view model of another type is added
                // as null rather than throwing.
                this.Elements.Add(this.Frame.ViewModelFactory.CreateViewModel(element, this.Frame, null, new ViewModelExtraConstructionStateInfo { Owner = this }) as ElementViewModel);
            }
        }

        /// <summary>
        /// Load the parameters.
        /// </summary>
        /// <returns>Observable collection of parameters.</returns>
        protected override SuspendableObservableCollection<ParameterViewModel> LoadParameters()
        {
            // Inner parameters are initialised on every load, and the same collection is filled
            // and returned as the parameter list.
            this.InitializeInnerParameters();
            foreach (var parameter in ParameterHelper.GetParameters(this.instance, string.Empty))
            {
                this.InnerParameters.Add((ParameterViewModel)this.Frame.ViewModelFactory.CreateViewModel(parameter, this.Frame, null, new ViewModelExtraConstructionStateInfo { Owner = this }));
            }

            return this.InnerParameters;
        }

        /// <summary>
        /// Checks whether the instance has been modified or not.
        /// Checks if hierarchical and instance selection settings have been modified 
        /// and if instance has any unsaved parameters        
        /// </summary>
        /// <param name="elementSelectionModified">whether selection of any element has been modified</param>
        /// <returns>true if modified, otherwise false</returns>
        internal bool IsInstanceModified(out bool elementSelectionModified)
        {
            // A changed hierarchical flag is reported first and always sets
            // elementSelectionModified to false, even if an element selection also changed.
            if (this.IsHierarchicalValueModified)
            {
                elementSelectionModified = false;
                return true;
            }

            return this.IsInstanceModified(this, out elementSelectionModified);
        }

        /// <summary>
        /// Checks whether the instance has been modified or not
        /// Checks if instance selection settings have been modified 
        /// and if instance has any unsaved parameters        
        /// </summary>
        /// <param name="itemViewModel">Instance or element view model</param>
        /// <param name="elementSelectionModified">whether selection of any element has been modified</param>
        /// <returns>true if modified, otherwise false</returns>
        private bool IsInstanceModified(BaseItemViewModel itemViewModel, out bool elementSelectionModified)
        {
            // Parameters of the item are checked before any of its elements, so a modified
            // parameter reports elementSelectionModified as false.
            if (itemViewModel.Parameters.Any(parameter => parameter.IsParameterModified))
            {
                elementSelectionModified = false;
                return true;
            }

            // Elements are walked depth first in list order and the search stops at the first
            // modification found.
            foreach (var elementViewModel in itemViewModel.Elements)
            {
                if (elementViewModel.IsElementSelectionModified)
                {
                    elementSelectionModified = true;
                    return true;
                }

                // The recursive call sets elementSelectionModified itself, so a modified selection
                // deep in the tree is reported as true.
                if (this.IsInstanceModified(elementViewModel, out elementSelectionModified))
                {
                    return true;
                }
            }

            // The out value is assigned and returned together; an item with no parameters and no
            // elements is unmodified.
            return elementSelectionModified = false;
        }

        /// <summary>
        /// Resets the initial values for view models as per no instance settings 
        /// modification.
        /// </summary>
        internal void ResetInitialValues()
        {
            // The new baseline is taken from the current flag so that a later toggle is measured
            // against the saved state.
            this.initialHierarchicalValue = this.IsHierarchical;
            this.ResetInitialValues(this);
        }

        /// <summary>
        /// Resets the parameter initial values for the given view model.
        /// </summary>
        /// <param name="itemViewModel">instance view model</param>
        private void ResetInitialValues(BaseItemViewModel itemViewModel)
        {
            // Each parameter's baseline is reset before its modified flags are updated after the
            // save.
            foreach (ParameterViewModel parameterViewModel in itemViewModel.Parameters)
            {
                parameterViewModel.ResetInitialValue();
                parameterViewModel.SetParameterModifiedFlagsAfterSave();
            }

            // Each element's own baseline is reset before recursing into its parameters and child
            // elements, covering the whole tree.
            foreach (ElementViewModel elementViewModel in itemViewModel.Elements)
            {
                elementViewModel.ResetInitialValue();
                this.ResetInitialValues(elementViewModel);
            }
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>Help context</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help is always keyed by the template identifier and version, whatever item or invoke
            // context is passed in.
            return new HelpContext(this.instance.Template.Identifier, true, this.instance.Template.Version.ToString());
        }

        /// <summary>
        /// Determines whether this instance can handle the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns><c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        #endregion

        #region IDropHandler Members

        /// <summary>
        /// Gets container drag over / move information.
        /// </summary>
        /// <param name="feedback">event args for drag over event.</param>
        /// <param name="dragDropInformation">Drag drop information</param>
        /// <returns>DragStatus object containing details about this container</returns>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus();

            // Sources that should open in their own frame are rejected with an explanatory
            // message; any other source gets a default DragStatus.
            if (dragDropInformation.DragSource is IDragDropToOpenFrame)
            {
                dragStatus.Information = Resources.ApplicationTextResources.DropError;
                dragStatus.ShowInformation = true;
                dragStatus.DragDropValid = false;
            }

            return dragStatus;
        }

        /// <summary>
        /// container-specific logic for drop.
        /// </summary>
        /// <param name="dragDropInformation">Drag drop information</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // do nothing
        }

        /// <summary>
        /// Checks if drop is allowed in application tree.
        /// </summary>
        /// <param name="dragDropInformation">Information about drag drop</param>
        /// <returns>Status of drag drop</returns>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // Drops into this container are always refused, which is consistent with OnDrop doing
            // nothing.
            return new DragStatus()
            {
                DragDropValid = false
            };
        }

        #endregion
    }
}
