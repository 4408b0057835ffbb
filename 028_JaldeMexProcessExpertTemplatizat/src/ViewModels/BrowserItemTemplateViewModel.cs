using System.Collections.Generic;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.Templatization.Composites;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Model representing a Template
    /// </summary>
    public class BrowserItemTemplateViewModel : BrowserItemViewModel, IDragSource, IBaseTemplateProvider, IContextualHelpProvider
    {
        #region Private members

        private bool isSupported;

        private bool isLastVersion;

        private bool inUse;

        private bool isApproved;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the commands.
        /// </summary>
        /// <value>The commands.</value>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // Commands are fetched from the domain service on every read, so the context menu
                // reflects the current model state.
                return Frame.DomainObjectService.GetContextMenuCommands(Model, this);
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public override string Identifier
        {
            get
            {
                return Model.Identifier;
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public override string Type
        {
            get
            {
                // Interface is checked first because this cast handles interfaces and the second
                // cast handles other templates. Any other BaseTemplate that is not a Template
                // throws here.
                if (Model is Interface)
                    return ((Interface)Model).Type.ToString();
                return ((Template)Model).Type.ToString();
            }
        }

        /// <summary>
        /// Gets the subtype.
        /// </summary>
        /// <value>The subtype.</value>
        public override string Subtype
        {
            get
            {
                if (Model != null)
                {
                    // Applications and interfaces have no subtype. Everything else uses its
                    // graphic design name.
                    if (Model is Templatization.Composites.Application || Model is Interface)
                    {
                        return Strings.NotApplicable;
                    }
                    return (GraphicDesign.Name);
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string Description
        {
            get
            {
                return Model.Description;
            }
        }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public override System.Version Version
        {
            get
            {
                return Model.Version;
            }
        }

        /// <summary>
        /// Gets the version value.
        /// </summary>
        /// <value>The version value.</value>
        public override string VersionValue
        {
            get
            {
                // This throws if the model has no version; there is no null guard here, unlike
                // Subtype.
                return Model.Version.ToString();
            }
        }

        public override GraphicDesign GraphicDesign
        {
            get
            {
                return Frame.ContextInfo.ViewFrame.Content.Graphics.GetGraphicDesign(Model);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is supported.
        /// </summary>
        /// <value><c>true</c> if this instance is supported; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public override bool IsSupported
        {
            get { return isSupported; }
            set
            {
                if (isSupported != value)
                {
                    isSupported = value;
                    this.RaiseViewModelPropertyChanged("IsSupported");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is last version.
        /// </summary>
        /// <value><c>true</c> if this instance is last version; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public override bool IsLastVersion
        {
            get { return isLastVersion; }
            set
            {
                if (isLastVersion != value)
                {
                    isLastVersion = value;
                    this.RaiseViewModelPropertyChanged("IsLastVersion");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in use.
        /// </summary>
        /// <value><c>true</c> if this instance is in use; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public override bool InUse
        {
            get { return inUse; }
            set
            {
                if (inUse != value)
                {
                    inUse = value;
                    this.RaiseViewModelPropertyChanged("InUse");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is approved.
        /// </summary>
        /// <value><c>true</c> if this instance is approved; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public override bool IsApproved
        {
            get { return isApproved; }
            set
            {
                if (isApproved != value)
                {
                    isApproved = value;
                    this.RaiseViewModelPropertyChanged("IsApproved");
                }
            }
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public override string State
        {
            get
            {
                return Model.State.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a composite.
        /// </summary>
        /// <value><c>true</c> if this instance is a composite; otherwise, <c>false</c>.</value>
        public override bool IsComposite
        {
            get
            {
                // These flags are derived from the model type and ignore the base setters, so the
                // browser's type filters follow the model.
                return Model is Composite;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is a facet.
        /// </summary>
        /// <value><c>true</c> if this instance is a facet; otherwise, <c>false</c>.</value>
        public override bool IsFacet
        {
            get
            {
                return Model is Facet;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is an interface.
        /// </summary>
        /// <value><c>true</c> if this instance is an interface; otherwise, <c>false</c>.</value>
        public override bool IsInterface
        {
            get
            {
                return Model is Interface;
            }
        }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public new BaseTemplate Model
        {
            // This hides the base Model with a typed view. Code that holds the item through the
            // base type gets the untyped object.
            get { return (BaseTemplate)base.Model; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserItemTemplateViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        public BrowserItemTemplateViewModel(BaseTemplate model, IViewFrame frame) : base(model, frame, null) { }

        #endregion

        #region IDragSource members

        /// <summary>
        /// Method invoked when a drag operation will start.
        /// </summary>
        /// <param name="dragDropInformation">Drag drop information.</param>
        /// <returns>The object that overrides the current value.</returns>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // Returning null means dragging from the browser carries no data.
            return null;
        }

        #endregion

        #region IBaseTemplateProvider methods

        /// <summary>
        /// Gets the target base template.
        /// </summary>
        /// <returns>BaseTemplate.</returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            return Model;
        }

        /// <summary>
        /// Gets the help context.Identifier- Identifier of a selected TemplateItem in the template browser. Version- Version of the selected TemplateItem in the template browser. isInTemplateBrowser Value-true indicates that the context help selected item is a part of TemplatBrowser Context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>HelpContext.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help request carries the template identity and version, not a fixed topic. The
            // true flag marks it as raised from inside the template browser.
            return new HelpContext(Model.Identifier, true, Model.Version.ToString());
        }

        /// <summary>
        /// Specifies whether this provider can handle incoming help item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns><c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return (item.HelpItem == null);
        }
        #endregion
    }
}
