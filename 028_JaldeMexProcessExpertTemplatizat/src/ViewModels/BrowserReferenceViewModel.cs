using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Browser;
using JaldeMex.ProcessExpert.Templatization.Services;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    /// <summary>
    /// The browser reference.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.BrowserItemViewModel" />
    /// <seealso cref="JaldeMex.ProcessExpert.CommonDragDropServices.IDragSource" />
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.Browser.Contract.IBaseTemplateProvider" />
    /// <seealso cref="JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IContextualHelpProvider" />
    public class BrowserReferenceViewModel : BrowserItemViewModel, IDragSource, IBaseTemplateProvider, IContextualHelpProvider
    {
        #region Fields

        /// <summary>
        /// The browser item template view model.
        /// </summary>
        private BrowserItemTemplateViewModel browserItemTemplateViewModel;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public override string Identifier
        {
            // Identifier and the properties below all forward to BrowserItemTemplateViewModel and
            // throw while it is still null.
            get { return BrowserItemTemplateViewModel.Identifier; }
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <value>
        /// The path.
        /// </value>
        public override string Path
        {
            get
            {
                // Computed on each read, so moving the reference between groups shows up without
                // caching.
                return CalculatePath(Model);
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override string Type
        {
            get { return this.BrowserItemTemplateViewModel.Type; }
        }

        /// <summary>
        /// Gets the sub type.
        /// </summary>
        /// <value>
        /// The sub type.
        /// </value>
        public override string Subtype
        {
            get { return BrowserItemTemplateViewModel.Subtype; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public override string Description
        {
            get { return BrowserItemTemplateViewModel.Description; }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        public override Version Version
        {
            get { return BrowserItemTemplateViewModel.Version; }
        }

        /// <summary>
        /// Gets the version value.
        /// </summary>
        /// <value>
        /// The version value.
        /// </value>
        public override string VersionValue
        {
            get { return BrowserItemTemplateViewModel.VersionValue; }
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <value>The graphic design.</value>
        public override GraphicDesign GraphicDesign
        {
            get
            {
                // The design is taken from the referenced template, not from the reference itself.
                return ((IContextProvider)Frame).ContextInfo.ViewFrame.Content.Graphics.GetGraphicDesign(GetTargetBaseTemplate());
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is supported; otherwise, <c>false</c> .
        /// </value>
        public override bool IsSupported
        {
            get { return BrowserItemTemplateViewModel.IsSupported; }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public override string State
        {
            get { return BrowserItemTemplateViewModel.State; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is last version.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is last version; otherwise, <c>false</c> .
        /// </value>
        public override bool IsLastVersion
        {
            get { return BrowserItemTemplateViewModel.IsLastVersion; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is approved.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is approved; otherwise, <c>false</c> .
        /// </value>
        public override bool IsApproved
        {
            get { return BrowserItemTemplateViewModel.IsApproved; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in use.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is in use; otherwise, <c>false</c> .
        /// </value>
        public override bool InUse
        {
            get
            {
                return BrowserItemTemplateViewModel.InUse;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is composite.
        /// </summary>
        /// <value>The is value composite.</value>
        public override bool IsComposite
        {
            get
            {
                return BrowserItemTemplateViewModel.IsComposite;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is facet.
        /// </summary>
        /// <value>The is value facet.</value>
        public override bool IsFacet
        {
            get
            {
                return BrowserItemTemplateViewModel.IsFacet;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is interface.
        /// </summary>
        /// <value>The is value interface.</value>
        public override bool IsInterface
        {
            get
            {
                return BrowserItemTemplateViewModel.IsInterface;
            }
        }

        /// <summary>
        /// Gets the Model of the
        /// <see cref="BrowserReferenceViewModel" />
        /// </summary>
        /// <value>The Model.</value>
        public Reference Model
        {
            get { return (Reference)base.Model; }
        }

        /// <summary>
        /// Gets the browser item template view model.
        /// </summary>
        /// <value>The browser item template view model.</value>
        [RaisePropertyChanged]
        public BrowserItemTemplateViewModel BrowserItemTemplateViewModel
        {
            get
            {
                return browserItemTemplateViewModel;
            }

            set
            {
                // The changed event is raised only when the instance actually changes.
                if (browserItemTemplateViewModel != value)
                {
                    browserItemTemplateViewModel = value;
                    RaiseViewModelPropertyChanged(() => this.BrowserItemTemplateViewModel);
                }
            }
        }

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // Context menu commands act on the referenced template, with this item passed
                // along as the caller.
                return Frame.DomainObjectService.GetContextMenuCommands(GetTargetBaseTemplate(), this, null, true);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Instantiate a new instance of BrowserReferenceViewModel.
        /// </summary>
        /// <param name="model">The interface model.</param>
        /// <param name="frame">The context.</param>
        /// <param name="browserViewModel">The browser view model.</param>
        public BrowserReferenceViewModel(Reference model, IViewFrame frame, BaseBrowserViewModel browserViewModel)
            : base(model, frame, browserViewModel)
        {
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Calculates the path.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <returns>System.String.</returns>
        private static string CalculatePath(Reference reference)
        {
            string path = string.Empty;
            // Starts at the parent group; the reference's own name is not part of the path.
            Group group = reference.Parent;

            while (group != null)
            {
                // Each parent goes in front, so the path reads from the root down and ends with a
                // separator, e.g. groups A > B give "A\B\". With no parent the path is empty.
                path = group.Identifier + "\\" + path;
                group = group.Parent;
            }

            return path;
        }

        #endregion Private methods

        #region Base overrides

        /// <summary>
        /// Called when model property changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">Object with information about property changed.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Target"))
            {
                // Target changes can arrive off the UI thread, so the browser update is marshalled
                // to the application dispatcher when needed.
                DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => this.BrowserViewModel.ChangeTarget(((Reference)sender).Target, this));
            }

            base.OnModelPropertyChanged(sender, e);
        }
        #endregion

        #region Implementation of IDragSource
        /// <summary>
        /// Gets the drag de drop data.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>The <see cref="IDataObject" />.</returns>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // No data object is supplied; drop targets read the template through
            // IBaseTemplateProvider instead.
            return null;
        }
        #endregion

        #region IBaseTemplateProvider implementation
        /// <summary>
        /// Gets the target base template.
        /// </summary>
        /// <returns>The target base template.</returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            return Model.Target;
        }

        #endregion

        #region IContextualHelpProvider

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The help item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>HelpContext.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help is keyed by the target's identifier and version text; a null Target throws
            // here.
            return new HelpContext(Model.Target.Identifier, true, Model.Target.Version.ToString());
        }

        /// <summary>
        /// Determines whether this instance can handle contextual help with the specified item.
        /// </summary>
        /// <param name="item">The help item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns><c>true</c> if this instance [can handle] the specified item; otherwise, <c>false</c> .</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Handles only requests with no specific help item, meaning help for the reference as
            // a whole.
            return item.HelpItem == null;
        }
        #endregion
    }
}
