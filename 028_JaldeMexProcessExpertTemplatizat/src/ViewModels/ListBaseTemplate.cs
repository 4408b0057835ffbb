using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    ///     Defines the ListBaseTemplate Class which is the ViewModel for ListBaseTemplate Control.
    /// </summary>
    public partial class ListBaseTemplate : InteractiveViewModelBase, IDesignedObject, IDragSource, IBaseTemplateProvider, IEditable, IContextualizedObjectWithValidation, IContextualizedObject, IRenamable, IContextualHelpItem
    {
        #region Private Fields
        /// <summary>
        ///     Indicates if renaming has to be done.
        /// </summary>
        private bool ismodelIdentifierChanged;

        /// <summary>
        ///     Indicates rename is cancelled due to error.
        /// </summary>
        private bool isrenameCancelled;

        /// <summary>
        ///     Holds the identifer.
        /// </summary>
        private string identifier;

        /// <summary>
        ///     Holds the old identifier.
        /// </summary>
        private string oldValue;

        /// <summary>
        /// Backing field for GraphicDesign
        /// </summary>
        private GraphicDesign graphicDesign;

        /// <summary>
        /// Backing field for IsSelected
        /// </summary>
        private bool isSelected = false;

        /// <summary>
        /// Backing field for EditableColumnIndex
        /// </summary>
        private int editableColumnIndex = 0;

        /// <summary>
        /// Backing field for IsEditing
        /// </summary>
        private bool isEditing = false;

        /// <summary>
        /// Backing field for CancelEditing
        /// </summary>
        private bool cancelEditing = false;

        /// <summary>
        /// Backing field for BeginEditing
        /// </summary>
        private bool beginEditing = false;
        #endregion

        #region Public Properties
        /// <summary>
        ///     Gets a value indicating whether Template is renamed or not.
        /// </summary>
        /// <value><c>true</c> if this instance is renamed; otherwise <c>false</c>.</value>
        public bool IsRenamed { get; set; }

        /// <summary>
        ///     Gets the templatization context.
        /// </summary>
        /// <value>The templatization context.</value>
        public TemplatizationContext Context
        {
            get { return (TemplatizationContext)((IContextProvider)this.Frame).ContextInfo; }
        }

        /// <summary>
        ///     Gets the package context.
        /// </summary>
        /// <value>The package context.</value>
        public PackageContext PackageContext { get; private set; }

        /// <summary>
        ///     Gets the base template.
        /// </summary>
        /// <value>The base template.</value>
        public BaseTemplate BaseTemplate { get; private set; }

        /// <summary>
        ///     Gets the reference.
        /// </summary>
        /// <value>The template reference.</value>
        public Reference Reference
        {
            get { return (Reference)this.Model; }
        }

        /// <summary>
        ///     Gets or sets the graphic design of template.
        /// </summary>
        /// <value>The graphic design.</value>
        [RaisePropertyChanged]
        public GraphicDesign GraphicDesign
        {
            get
            {
                return this.graphicDesign;
            }
            set
            {
                if (!ReferenceEquals(this.graphicDesign, value))
                {
                    this.graphicDesign = value;
                    this.RaiseViewModelPropertyChanged("GraphicDesign");
                }
            }
        }

        /// <summary>
        ///     Gets or sets the template identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public string Identifier
        {
            get
            {
                return this.identifier;
            }

            set
            {
                // A rename that was just applied or cancelled arms a one-shot skip: if the view
                // writes back the same text it held before, only a change notification is raised,
                // so the earlier value is not saved a second time. The ismodelIdentifierChanged
                // flag is cleared here whether or not the skip applies.
                if (this.ismodelIdentifierChanged || this.isrenameCancelled)
                {
                    this.ismodelIdentifierChanged = false;
                    if (this.oldValue != null && this.oldValue == value)
                    {
                        this.oldValue = null;
                        this.RaiseViewModelPropertyChanged("Identifier");
                        return;
                    }
                }

                // Writes arriving while IsRenamed is false are dropped, and the field stays as it
                // was. Only a write made during a user rename is checked and saved.
                if (this.IsRenamed)
                {
                    var error = string.Empty;
                    // A name that fails the dollar-sign check is kept as a validation error on
                    // Identifier and stored locally, so the user sees the bad text. No save is
                    // sent, and IsRenamed stays true so the next edit is checked again.
                    if (!Helper.CanUseDollarWithTemplate(value, out error))
                    {
                        var commandResult = new Result();
                        commandResult.IsSuccess = false;
                        commandResult.ReasonForFailure = error;
                        this.Validate(commandResult, "Identifier");
                        this.identifier = value;
                    }
                    else
                    {
                        this.RemoveValidationErrors("Identifier");

                        // The save result arrives in SaveResult. The command keeps the current
                        // version, state and description, so a rename here changes only the
                        // identifier. The siblings in the parent group are sent as Locations.
                        this.Context.ExecuteWithFeedback(
                           this,
                           new SaveTemplate
                           {
                               Target = this.BaseTemplate,
                               Locations = ((ListBaseTemplates)this.LogicParent).Group.Children.Cast<Entity>().ToList<Entity>(),
                               Original = this.BaseTemplate,
                               NewIdentifier = value,
                               NewVersion = this.BaseTemplate.Version,
                               NewState = this.BaseTemplate.State,
                               OldState = this.BaseTemplate.State,
                               NewChangeDescription = this.BaseTemplate.Description,
                               IsSaveAs = false,
                               IsRenamed = this.IsRenamed
                           },
                           new Action<CommandInvocation, object[]>(this.SaveResult),
                           TemplatizationContext.GlobalFaultSuppression);

                        // IsRenamed is cleared before the result arrives. SaveResult sets it back
                        // to true when the save fails for a reason other than concurrent use, so
                        // the user can correct the name.
                        this.IsRenamed = false;
                    }

                    // The new name is shown straight away, before the save result is known. A
                    // failed save either leaves it in place with a validation error or resets it
                    // from the BaseTemplate.
                    this.identifier = value;

                    this.RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        /// <summary>
        ///     Gets the version (read only view).
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get { return this.BaseTemplate == null ? null : this.BaseTemplate.Version.ToString(); }
        }

        /// <summary>
        ///     Gets the type (read only view).
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            get
            {
                // Type is read through dynamic binding, because BaseTemplate as declared here is
                // not shown to expose it. The member is resolved at run time, so a template
                // without Type throws when this is read.
                dynamic template = this.BaseTemplate;
                return template != null ? template.Type.ToString() : null;
            }
        }

        /// <summary>
        ///     Gets the subtype (read only view).
        /// </summary>
        /// <value>The subtype.</value>
        public string Subtype
        {
            get
            {
                // This assumes GraphicDesign is set whenever BaseTemplate is set. With a template
                // and a null design, this getter throws.
                return this.BaseTemplate != null ? this.GraphicDesign.Name : null;
            }
        }

        /// <summary>
        ///     Gets the validity (read only view).
        /// </summary>
        /// <value>The valid.</value>
        public string Valid
        {
            get { return this.BaseTemplate == null ? null : this.BaseTemplate.Valid.ToString(); }
        }

        /// <summary>
        ///     Gets a value indicating whether ListBaseTemplate is new.
        /// </summary>
        /// <value><c>true</c> if this instance is new; otherwise, <c>false</c>.</value>
        public bool IsNew
        {
            get
            {
                return this.BaseTemplate != null && this.BaseTemplate.IsNew;
            }
        }

        /// <summary>
        ///     Gets the state (read only view).
        /// </summary>
        /// <value>The state.</value>
        public string State
        {
            get
            {
                if (this.BaseTemplate == null)
                {
                    return null;
                }

                var state = string.Empty;
                switch (this.BaseTemplate.State)
                {
                    case StateType.Approved:
                        state = Strings.Approved;
                        break;
                    case StateType.Deprecated:
                        state = Strings.Deprecated;
                        break;
                    case StateType.NotApproved:
                        state = Strings.NotApproved;
                        break;
                    case StateType.Obsolete:
                        state = Strings.Obsolete;
                        break;
                    default:
                        // Any state without a localized string shows as its raw enum name.
                        state = this.BaseTemplate != null ? this.BaseTemplate.State.ToString() : null;
                        break;
                }

                return state;
            }
        }

        /// <summary>
        ///     Gets the description (read only view).
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return this.BaseTemplate == null ? null : this.BaseTemplate.Description;
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether ListBaseTemplate is selected.
        /// </summary>
        /// <value><c>true</c> if this instance is selected; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.RaiseViewModelPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets the logic parent.
        /// </summary>
        /// <value>The logic parent.</value>
        public object LogicParent
        {
            get { return this.PackageContext.LocalContext.Parent; }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether ListBaseTemplate is edited. 
        /// </summary>
        /// <value><c>true</c> if edit; otherwise, <c>false</c>.</value>
        public bool Edit { get; internal set; }
        #endregion

        #region ctor
        /// <summary>
        ///     Initializes a new instance of the <see cref="ListBaseTemplate"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        public ListBaseTemplate(object model, PackageContext context)
            : base(model, context.GlobalContext.ViewFrame)
        {
            this.IsRenamed = false;
            this.PackageContext = context;
            // Reference casts Model, so the model passed in must be a Reference. TemplateChanged
            // fills BaseTemplate and related values from its target before any getter is used.
            this.TemplateChanged(this.Reference.Target);
            // The row starts with editing cancelled. IRenamable.Rename clears this flag before
            // switching on edit mode.
            this.CancelEditing = true;
            this.isrenameCancelled = false;
        }
        #endregion

        #region Public Methods
        /// <summary>
        ///     Gets the target base template.
        /// </summary>
        /// <returns>Returns BaseTemplate.</returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            return this.BaseTemplate;
        }

        /// <summary>
        ///     Determines whether this instance can rename.
        /// </summary>
        /// <returns><c>true</c> if this instance can rename; otherwise, <c>false</c>.</returns>
        public bool CanRename()
        {
            return true;
        }

        /// <summary>
        ///     Executed to determines the data which are being dragged.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>Returns IDataObject.</returns>
        /// <remarks>Returning null means that there is nothing to drag.</remarks>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        /// <summary>
        ///     Rename Template
        /// </summary>
        internal void Rename()
        {
            if (this.CanRename())
            {
                this.Edit = true;

                var listBaseTemplates = this.PackageContext.LocalContext.Parent as ListBaseTemplates;
                if (listBaseTemplates != null)
                {
                    listBaseTemplates.Rename(this);
                }
            }
        }

        /// <summary>
        ///     Cancels the rename.
        /// </summary>
        /// <param name="old">The old identifier.</param>
        public void CancelRename(string old)
        {
            if (this.BaseTemplate == null)
            {
                // With no template there is nothing to revert to. Because IsRenamed is normally
                // false here, the Identifier setter leaves this write unapplied.
                this.Identifier = null;
                return;
            }

            this.IsRenamed = false;
            this.IsEditing = false;
            // Here IsRenamed is already false, so the field is reset directly without a save.
            // A later write of the old text from the view is handled by the oldValue skip below.
            this.identifier = this.BaseTemplate.Identifier;
            this.RaiseViewModelPropertyChanged("Identifier");
            this.Purge("Identifier");

            // Set after the Identifier write on purpose, so that write cannot consume the skip.
            // The next write equal to old only refreshes the binding.
            this.oldValue = old;
            this.isrenameCancelled = true;
        }

        /// <summary>
        ///     ViewModel to validation result.
        /// </summary>
        /// <param name="commandResult">The command result.</param>
        /// <param name="propertyName">Name of the property.</param>
        public void Validate(Result commandResult, string propertyName)
        {
            this.ValidateObject(commandResult, propertyName);
        }

        /// <summary>
        ///     Purges the specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void Purge(string propertyName)
        {
            this.RemoveValidationErrors(propertyName);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        ///     Called when [model property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a non-null new Target refreshes the derived columns. A cleared target leaves
            // the last shown values in place.
            if (e.PropertyName == "Target" && this.Reference.Target != null)
            {
                this.TemplateChanged(this.Reference.Target);
                this.RaiseViewModelPropertyChanged("Version");
                this.RaiseViewModelPropertyChanged("Type");
                this.RaiseViewModelPropertyChanged("Subtype");
                this.RaiseViewModelPropertyChanged("Valid");
                this.RaiseViewModelPropertyChanged("State");
                this.RaiseViewModelPropertyChanged("Description");
                this.RaiseViewModelPropertyChanged("IsNew");
            }

            base.OnModelPropertyChanged(sender, e);
        }
        #endregion

        #region Properties - IRenamable implementation
        /// <summary>
        ///     Gets or sets the editable column index property.
        /// </summary>
        /// <value>The index of the editable column.</value>
        [RaisePropertyChanged]
        public int EditableColumnIndex
        {
            get
            {
                return this.editableColumnIndex;
            }
            set
            {
                if (this.editableColumnIndex != value)
                {
                    this.editableColumnIndex = value;
                    this.RaiseViewModelPropertyChanged("EditableColumnIndex");
                }
            }
        }
        #endregion

        #region Methods - IRenamable implementation
        /// <summary>
        ///     Allows the ViewModel to participate in a rename operation.
        /// </summary>
        void IRenamable.Rename()
        {
            this.CancelEditing = false;
            // Edit mode is turned on at background dispatcher priority, so it lands after the
            // pending UI work for the rename request has been processed.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                this.IsEditing = true;
            });
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        void IRenamable.CancelRename(string propertyName)
        {
        }

        /// <summary>
        ///     Determines whether this instance can rename.
        /// </summary>
        /// <returns>Tuple indicating <c><paramref name="item1"/> = true</c> if this instance can be renamed; otherwise, <c>false</c>. <c><paramref name="item2"/> returns false</c> for ListBaseTemplate as dont handle new layer.</returns>
        Tuple<bool, bool> IRenamable.CanRename()
        {
            // The first item reports whether the row is editing right now. The second is always
            // false.
            return new Tuple<bool, bool>(this.IsEditing, false);
        }
        #endregion

        #region Properties - IEditable implementation
        /// <summary>
        ///     Gets or sets a value indicating whether this instance is in indication status.
        /// </summary>
        /// <value><c>true</c> if this instance is editing; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }
            set
            {
                if (this.isEditing != value)
                {
                    this.isEditing = value;
                    this.RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is in cancel editing status.
        /// </summary>
        /// <value><c>true</c> if this instance is cancelEditing; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool CancelEditing
        {
            get
            {
                return this.cancelEditing;
            }
            set
            {
                if (this.cancelEditing != value)
                {
                    this.cancelEditing = value;
                    this.RaiseViewModelPropertyChanged("CancelEditing");
                }
            }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether to view editing.
        /// </summary>
        /// <value><c>true</c> if [begin editing]; otherwise, <c>false</c>.</value>
        [RaisePropertyChanged]
        public bool BeginEditing
        {
            get
            {
                return this.beginEditing;
            }
            set
            {
                if (this.beginEditing != value)
                {
                    this.beginEditing = value;
                    this.RaiseViewModelPropertyChanged("BeginEditing");
                }
            }
        }
        #endregion

        /// <summary>
        ///     Save the result.
        /// </summary>
        private void SaveResult(CommandInvocation result, params object[] e)
        {
            // A missing invocation or result is ignored, so the row stays in whatever edit state
            // it had.
            if (result == null || result.Result == null)
            {
                return;
            }

            var listBaseTemplates = this.LogicParent as ListBaseTemplates;
            if (listBaseTemplates != null)
            {
                // The row is selected again before the edit state changes, so focus returns to it
                // after either outcome.
                listBaseTemplates.Select(this.Reference);
            }

            this.IsEditing = false;
            if (!result.Result.IsSuccess)
            {
                // A fault other than concurrent use keeps the user in edit mode with the error
                // shown, so the name can be fixed. Concurrent use instead drops the edit and
                // restores the saved identifier.
                if (result.Result != null && !(result.Result.Fault is ConcurrentUsageFault))
                {
                    this.ValidateObject(result.Result, "Identifier");
                    this.IsEditing = true;
                    this.IsRenamed = true;
                }
                else
                {
                    this.identifier = this.BaseTemplate.Identifier;
                    this.RaiseViewModelPropertyChanged("Identifier");
                }
            }
            else
            {
                this.IsEditing = false;
                this.IsRenamed = false;
                // On success the result is cast as carrying a SaveTemplateResult. The frame
                // signature is updated to the saved template before it is unlocked.
                var newTemplate = ((ResultObject<SaveTemplateResult>)result.Result).Result.BaseTemplate;
                Helper.UpdateFrameSignature(this.Frame, newTemplate);
                // Unlocking goes through Execute rather than ExecuteWithFeedback, with no
                // callback, so a failed unlock is not reported from this row.
                this.Context.Execute(new UnlockTemplate() { Target = newTemplate });
            }
        }

        /// <summary>
        ///     Gets the target.
        /// </summary>
        /// <returns>Returns Target.</returns>
        public object GetTarget()
        {
            return this;
        }

        /// <summary>
        ///     Determines whether this instance is template locked for editing.
        /// </summary>
        /// <returns>True if ListBaseTemplate locked for editing else false.</returns>
        public bool IsTemplateLockedForEditing()
        {
            var domainService = this.Frame.DomainObjectService;
            // The query runs synchronously on the frame's domain service. A failed query or an
            // empty result counts as not locked, and false is returned.
            var result = domainService.ExecuteQuery(new IsTemplateLockedForEditing { Target = this.BaseTemplate }).Result as ResultObject<LockDetails>;
            if (result != null && result.IsSuccess && result.Result != null)
            {
                var listMessages = new List<string>
                {
                    string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.LabelName, string.Format(CultureInfo.CurrentCulture, Strings.VersionInformation, this.Identifier, this.BaseTemplate.Version)),
                    string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.System, result.Result.SystemName),
                    string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.LabelUser, string.IsNullOrEmpty(result.Result.User) ? ClientContext.Instance.Host.CommunicationObject.Session.User.ToString() : result.Result.User),
                    string.Format(CultureInfo.InvariantCulture, TextResources.DetailInformation, TextResources.MachineName, string.IsNullOrEmpty(result.Result.ClientHost) ? Environment.MachineName : result.Result.ClientHost),
                };

                // True is returned only when the user closes the blocking dialog with OK. Any
                // other answer counts as not locked, even though a lock was found.
                if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    null,
                    string.Format(CultureInfo.CurrentCulture, Strings.LockingExceptionMessageFormat, string.Format(CultureInfo.CurrentCulture, Strings.VersionInformation, this.Identifier, this.BaseTemplate.Version)),
                   Branding.BrandingResourceMapper.ProductName,
                    "StruxureWareGreenLogo16",
                    detailContent: new MessageBoxDetail(listMessages, "GxAppxLock", null) { IconFill = "SE_Spruce_green", OverrideContentFill = true },
                        parameters: null,
                        protectSkipOnClose: false,
                        width: double.NaN,
                        height: double.NaN) == System.Windows.MessageBoxResult.OK)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
