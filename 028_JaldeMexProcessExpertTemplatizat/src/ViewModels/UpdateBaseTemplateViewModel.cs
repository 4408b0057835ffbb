/*
 * Holds one template's editable update data (proposed version, state, catalog status and
 * selection) for an update dialog, and links templates into a dependency graph through
 * Dependencies and Owners. Setters raise change notifications on this object and forward them to
 * every wrap created by RegisterWrap, so views bound to wraps refresh too. Changing
 * NewTemplateVersionStrategy sets the dialog's UpdateInProcess flag while it picks a new version
 * for this template and its dependencies, so those programmatic NewVersion writes are not mistaken
 * for user edits that switch the strategy to Custom. SetClassName fills GraphicDesign, which Type
 * and ToCatalogElement read, and ToCatalogElement turns the template into a Template XML element.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using Context;
    using Strings = Resources.Base.Strings;
    using Templatization;


    /// <summary>
    /// View Model to update and create templates.
    /// </summary>
    public class UpdateBaseTemplateViewModel : ViewModelBase, IDesignedObject
    {
        /// <summary>
        /// Owning dialog. Its UpdateInProcess flag tells the setters whether a change comes from a
        /// strategy-driven update or from the user, and State writes its
        /// CurrentTemplateStateStrategy.
        /// </summary>
        private readonly BaseUpdateTemplateDialogViewModel updateDialog;
        /// <summary>
        /// Every wrap returned by RegisterWrap. UpdateWraps forwards property-change notifications
        /// to all of them, and nothing here removes entries.
        /// </summary>
        private readonly List<UpdateWrapBaseTemplateViewModel> wraps = new List<UpdateWrapBaseTemplateViewModel>();
        /// <summary>
        /// Child templates. AddDependency and AddTemplates also record this template in the child's
        /// Owners, keeping both directions in step.
        /// </summary>
        private readonly ObservableCollection<UpdateBaseTemplateViewModel> dependencies = new ObservableCollection<UpdateBaseTemplateViewModel>();
        private StateType state;
        private string newVersion;
        private string newBuildVersion;
        private string newMinorVersion;
        private string newMajorVersion;
        private CatalogItemStatus status;
        private bool isChecked;
        /// <summary>
        /// Defaults: a new template starts as Approved with the NewBuild version strategy.
        /// </summary>
        private StateType newTemplateState = StateType.Approved;
        private UpdateVersionStrategy newTemplateVersionStrategy = UpdateVersionStrategy.NewBuild;

        /// <summary>
        /// Update Base Template Id
        /// </summary>
        public string Id
        {
            get; set;
        }

        /// <summary>
        /// ReferenceId
        /// </summary>
        public string ReferenceId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets if the base template is selected
        /// </summary>
        [RaisePropertyChanged]
        public bool IsChecked
        {
            get { return isChecked;}
            set
            {
                // Notifies only on an actual change, so setting the same value twice raises
                // nothing.
                if (isChecked != value)
                {
                    isChecked = value;
                    RaiseViewModelPropertyChanged(nameof(IsChecked));
                }
               
            }
        }

        
        /// <summary>
        /// Update Base Template path
        /// </summary>
        public string Path
        {
            get; set;
        }

        /// <summary>
        /// Update Base Template version
        /// </summary>
        public string Version
        {
            get; set;
        }

        /// <summary>
        /// Update Base Template State
        /// </summary>
        public string TemplateState
        {
            get; set;
        }

        /// <summary>
        /// Update Base Template New Version
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic ")]
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Supression is OK here")]
        public string NewVersion
        {
            get { return newVersion; }
            set
            {
                // A blank or null value skips validation and is stored directly, clearing the
                // proposed version.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    // For example "1.2.345" splits into "1", "2" and "345".
                    var versions = value.Split(new [] { "." }, StringSplitOptions.None);
                    int build = 0;
                    int minor = 0;
                    int major = 0;
                    try
                    {
                        // Each && short-circuits, so a failed parse skips the later parts. A value
                        // with fewer than three parts, such as "1.2", makes versions[2] throw
                        // IndexOutOfRangeException, which the catch below turns into the message
                        // exception.
                        var parsed = int.TryParse(versions[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out major) && int.TryParse(versions[1], NumberStyles.Integer, CultureInfo.CurrentCulture, out minor) && int.TryParse(versions[2], NumberStyles.Integer, CultureInfo.CurrentCulture, out build);

                        if (versions.Length == 3 && major <= 99 && minor <= 99 && build <= 9999 && parsed)
                        {
                            newVersion = value;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from the parsing block, including the index error above,
                        // surfaces as a plain Exception naming the rejected value.
                        throw new Exception(string.Format("'{0}'is not a valid version number.", value));
                    }
                }
                else
                {
                    newVersion = value;
                }
                // A user edit, made while UpdateInProcess is false, switches the strategy to
                // Custom. That setter runs SetNewVersion with Custom, which matches no case, so
                // the typed value survives, and it passes Custom on to dependencies that have a
                // proposed version.
                if (!updateDialog.UpdateInProcess)
                {
                    NewTemplateVersionStrategy = UpdateVersionStrategy.Custom;
                    RaiseViewModelPropertyChanged(nameof(NewTemplateVersionStrategy));
                }
                RaiseViewModelPropertyChanged(nameof(NewVersion));
                // Wraps read NewVersion from this object, so they must be told it changed.
                UpdateWraps(nameof(NewVersion));
            }
        }
        /// <summary>
        /// Update Base Template New BuildVersion
        /// </summary>
        public string NewBuildVersion
        {
            get { return newBuildVersion; }
            set
            {
                // Stored without validation. SetNewVersion copies it into NewVersion for the
                // NewBuild strategy, and the NewVersion setter validates it then.
                newBuildVersion = value;
                RaiseViewModelPropertyChanged(nameof(NewBuildVersion));
                UpdateWraps(nameof(NewBuildVersion));
            }
        }

        /// <summary>
        /// Update Base Template New MinorVersion
        /// </summary>
        public string NewMinorVersion
        {
            get { return newMinorVersion; }
            set
            {
                newMinorVersion = value;

                RaiseViewModelPropertyChanged(nameof(NewMinorVersion));
                UpdateWraps(nameof(NewMinorVersion));
            }
        }

        /// <summary>
        /// Update Base Template New MajorVersion
        /// </summary>
        public string NewMajorVersion
        {
            get { return newMajorVersion; }
            set
            {
                newMajorVersion = value;
                RaiseViewModelPropertyChanged(nameof(NewMajorVersion));
                UpdateWraps(nameof(NewMajorVersion));
            }
        }

        /// <summary>
        /// Update Base Template State
        /// </summary>
        public StateType State
        {
            get { return state;}
            set
            {
                state = value;
                // A user-driven state change marks the dialog-wide state strategy as Custom.
                // Changes made while UpdateInProcess is true leave the strategy untouched.
                if (!updateDialog.UpdateInProcess)
                {
                    updateDialog.CurrentTemplateStateStrategy = UpdateStateStrategy.Custom;
                }
                RaiseViewModelPropertyChanged(nameof(State));
                UpdateWraps(nameof(State));
            }
        }

        /// <summary>
        /// Update Base Template Description
        /// </summary>
        public string Description
        {
            get; set;
        }

        /// <summary>
        /// Update Base Template Signature
        /// </summary>
        public string Signature
        {
            get; set;
        }

        /// <summary>
        /// Update Base Template attributes
        /// </summary>
        public Dictionary<string, string> Attributes
        {
            get; set;
        }

        /// <summary>
        /// Update Base Template design
        /// </summary>
        public virtual GraphicDesign GraphicDesign { get; set;
        }

        /// <summary>
        /// Update Base Template owners
        /// </summary>
        public List<UpdateBaseTemplateViewModel> Owners
        {
            get; private set;
        }

        /// <summary>
        /// Update Base Template class name
        /// </summary>
        public string ClassName
        {
            get; private set;
        }

        /// <summary>
        /// Update Base Template name
        /// </summary>
        public string NameToShow
        {
            get; set;
        }

        /// <summary>
        /// Context
        /// </summary>
        public TemplatizationContext Context
        {
            // Casts the view frame's context. It throws InvalidCastException if the frame is not
            // an IContextProvider or the context is not a TemplatizationContext.
            get { return (TemplatizationContext)((IContextProvider)Frame).ContextInfo; }
        }

        /// <summary>
        /// Update Base Template Type
        /// </summary>
        public string Type
        {
            // Depends on GraphicDesign, set by SetClassName. It throws NullReferenceException if
            // that has not happened.
            get { return GraphicDesign.Name; }
        }

        /// <summary>
        /// Update Base Template New TemplateState
        /// </summary>
        public StateType NewTemplateState
        {
            get
            {
                return newTemplateState;
            }
            set
            {
                newTemplateState = value;
                RaiseViewModelPropertyChanged(nameof(NewTemplateState));
            }
        }

        
        /// <summary>
        /// Update Base Template New TemplateVersionStrategy
        /// </summary>
        public UpdateVersionStrategy NewTemplateVersionStrategy
        {
            get { return newTemplateVersionStrategy; }
            set
            {
                // Reassigning the current strategy does nothing, not even reapplying the version.
                if (newTemplateVersionStrategy != value)
                {
                    newTemplateVersionStrategy = value;
                    // Set so that the NewVersion writes inside SetNewVersion keep the chosen
                    // strategy instead of flipping it to Custom.
                    updateDialog.UpdateInProcess = true;
                    SetNewVersion(value);
                    // Only direct dependencies are visited, but each dependency's own setter
                    // repeats this loop. For A→B→C, choosing NewMajor on A sets B's strategy,
                    // which sets C's.
                    foreach (var dependency in Dependencies)
                    {
                        // Dependencies with no proposed version are left alone. A nested setter
                        // sets UpdateInProcess back to false, so it is set again after it.
                        if (!string.IsNullOrEmpty(dependency.NewVersion))
                        {
                            dependency.NewTemplateVersionStrategy = value;
                            updateDialog.UpdateInProcess = true;
                            // Needed because a dependency whose strategy already equalled value
                            // skipped its setter body, so its version would otherwise not be
                            // reapplied.
                            dependency.SetNewVersion(value);
                        }
                    }
                    // Cleared so that later edits are treated as user changes again.
                    updateDialog.UpdateInProcess = false;
                    RaiseViewModelPropertyChanged(nameof(NewTemplateVersionStrategy));
                    UpdateWraps(nameof(NewTemplateVersionStrategy));
                }
            }
        }

        /// <summary>
        /// Update Base Template dependencies
        /// </summary>
        public ObservableCollection<UpdateBaseTemplateViewModel> Dependencies
        {
            get
            {
                return dependencies;
            }
        }

        /// <summary>
        /// Update Base Template Status
        /// </summary>
        public CatalogItemStatus Status
        {
            get
            {
                return status;
            }
            set
            {
                // StateMessage is derived from Status, so both are notified. Wraps are told only
                // about StateMessage.
                status = value;
                RaiseViewModelPropertyChanged(nameof(Status));
                RaiseViewModelPropertyChanged(nameof(StateMessage));
                UpdateWraps(nameof(StateMessage));
            }
        }

        /// <summary>
        /// Update Base Template Status Message
        /// </summary>
        public string StateMessage
        {
            get {
                    string message;
                    // For example, Exist formats the name and current version, ExistTemplate adds
                    // NewVersion, and any other status formats the name and NewVersion for a new
                    // version.
                    switch (Status)
                    {
                        case CatalogItemStatus.Exist:
                            message = string.Format(CultureInfo.CurrentCulture,Strings.MsgxUpdatexTemplateAlreadyUpdated, NameToShow, Version);
                            break;
                        case CatalogItemStatus.ExistTemplate:
                            message = string.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdatexTemplateAlreadyUpdatedExist, NameToShow, Version, NewVersion);
                            break;
                        default:
                            message = string.Format(CultureInfo.CurrentCulture,Strings.MsgxUpdatexTemplateCreateNewVersion, NameToShow, NewVersion);
                            break;
                    }
                    return message;
                
            }
        }

        /// <summary>
        /// Specify if the template already exist in selected folder
        /// </summary>
        public bool Exist
        {
            // Both existing statuses count. SetNewVersion and SetState skip templates for which
            // this is true.
            get { return Status == CatalogItemStatus.Exist || Status == CatalogItemStatus.ExistTemplate; }
        }

        /// <summary>
        /// Constructor Update Base Template
        /// </summary>
        /// <param name="updateDialog">Update View Model Dialog</param>
        public UpdateBaseTemplateViewModel(BaseUpdateTemplateDialogViewModel updateDialog) : base(updateDialog.Context.ViewFrame)
        {
            // The base class gets the view frame from the dialog's context, and the Context
            // property later reads it back from that frame.
            this.updateDialog = updateDialog;
            Owners = new List<UpdateBaseTemplateViewModel>();
        }

        /// <summary>
        /// Sets the name.
        /// </summary>
        /// <param name="name">The name.</param>
        public void SetClassName(string name)
        {
            ClassName = name;
            // Resolves the design by class name through the context. Type and ToCatalogElement
            // rely on it.
            GraphicDesign = Context.GetGraphicDesign(ClassName);
        }

        /// <summary>
        /// Add dependecy list
        /// </summary>
        /// <param name="dependency">Dependencies</param>
        internal void AddDependency(UpdateBaseTemplateViewModel dependency)
        {
            // Duplicates are not checked. Adding the same dependency twice lists it twice on both
            // sides.
            Dependencies.Add(dependency);
            dependency.Owners.Add(this);
        }

        /// <summary>
        /// Add dependency list
        /// </summary>
        /// <param name="dependency">Dependency</param>
        internal void AddTemplates(UpdateBaseTemplateViewModel dependency)
        {
            // Same bookkeeping as AddDependency.
            Dependencies.Add(dependency);
            dependency.Owners.Add(this);
        }

        /// <summary>
        /// Sets the new version.
        /// </summary>
        /// <param name="versionStrategy">The version strategy.</param>
        public void SetNewVersion(UpdateVersionStrategy versionStrategy)
        {
           // Templates that already exist keep their proposed version. None, and any strategy
           // without a case such as Custom, leave NewVersion unchanged.
           if(!Exist)
            switch (versionStrategy)
            {
                case UpdateVersionStrategy.None:
                    break;
                case UpdateVersionStrategy.NewBuild:
                    // Goes through the NewVersion setter. An invalid or out-of-range candidate
                    // therefore keeps the older value, and a blank one clears it.
                    NewVersion = NewBuildVersion;
                    break;
                case UpdateVersionStrategy.NewMajor:
                    NewVersion = NewMajorVersion;
                    break;
                case UpdateVersionStrategy.NewMinor:
                    NewVersion = NewMinorVersion;
                    break;
            }
        }

        /// <summary>
        /// Sets the new state.
        /// </summary>
        /// <param name="stateStrategy">State Strategy</param>
        public void SetState(UpdateStateStrategy stateStrategy)
        {
            // Existing templates keep their state. Each assignment goes through the State setter,
            // which marks the dialog strategy Custom unless UpdateInProcess is true.
            if(!Exist)
            switch (stateStrategy)
            {
                case UpdateStateStrategy.Approved:
                    State = StateType.Approved;
                    break;
                case UpdateStateStrategy.Deprecated:
                    State = StateType.Deprecated;
                    break;
                case UpdateStateStrategy.Obsolete:
                    State = StateType.Obsolete;
                    break;
            }
        }

        /// <summary>
        /// Sets the new template state.
        /// </summary>
        /// <param name="stateType">State type</param>
        public void SetNewTemplateState(StateType stateType)
        {
            // Affects only this template. Callers that need the state on dependencies set it on
            // each one.
            NewTemplateState = stateType;
        }

        private void UpdateWraps(string property)
        {
            // A wrap raises the notification for its own bindings. The wrap's getters read back
            // from this object.
            foreach(var wrap in wraps)
            {
                wrap.RaiseViewModelPropertyChanged(property);
            }
        }

        /// <summary>
        /// Register wrap
        /// </summary>
        /// <returns>View Model Update Wrap</returns>
        public UpdateWrapBaseTemplateViewModel RegisterWrap()
        {
            UpdateWrapBaseTemplateViewModel wrap;
            // Only the folder-update dialog is handed to the wrap, which uses it to enable the
            // dialog from item selection. Any other subclass of BaseUpdateTemplateDialogViewModel
            // fails this cast with InvalidCastException.
            if (updateDialog is UpdateDialogViewModel) 
                wrap = new UpdateWrapBaseTemplateViewModel(this, null, null);
            else
                wrap = new UpdateWrapBaseTemplateViewModel(this, (UpdateFolderTemplatesDialogViewModel)updateDialog, null);

            
            // Dependencies with status Exist get no wrap, while ExistTemplate ones do. Each call
            // builds and registers a fresh wrap tree, so calling it twice registers two sets.
            foreach (var dependency in dependencies.Where(d => d.Status != CatalogItemStatus.Exist))
            {
                wrap.Dependencies.Add(dependency.RegisterWrap());
            }
            wraps.Add(wrap);
            return wrap;
        }

        /// <summary>
        /// Returns this Template as Catalog XElement.
        /// </summary>
        /// <returns>this Template as Catalog XElement.</returns>
        public XElement ToCatalogElement()
        {
            // For example, name "Order" at version "1.0.0" yields a Template element with
            // Identifier "Order" and Version "1.0.0", followed by the remaining fields.
            XElement catalogTemplateElement = new XElement("Template");
            catalogTemplateElement.Add(new XElement("Identifier", this.NameToShow));
            catalogTemplateElement.Add(new XElement("Version", this.Version));

            // NewVersion is omitted when no new version is proposed, while the other elements are
            // always written, even if empty.
            if (!string.IsNullOrEmpty(this.NewVersion))
                catalogTemplateElement.Add(new XElement("NewVersion", this.NewVersion));
            // State values are written as their enum names.
            catalogTemplateElement.Add(new XElement("NewState", this.NewTemplateState));
            catalogTemplateElement.Add(new XElement("Description", this.Description));
            catalogTemplateElement.Add(new XElement("Signature", this.Signature));
            catalogTemplateElement.Add(new XElement("Class", this.ClassName));
            catalogTemplateElement.Add(new XElement("Type", this.Type));
            catalogTemplateElement.Add(new XElement("State", this.State));
            catalogTemplateElement.Add(new XElement("Path", this.Path));

            // Each attribute entry becomes an XML attribute on Template. A null Attributes
            // dictionary throws NullReferenceException here.
            foreach (var attribute in this.Attributes)
            {
                catalogTemplateElement.Add(new XAttribute(attribute.Key, attribute.Value));

            }

            if (this.Dependencies.Count > 0)
            {
                // Dependency Ids are joined with commas, for example "a,b". The element is omitted
                // when there are none.
                catalogTemplateElement.Add(new XElement("Dependencies", string.Join(",", this.Dependencies.Select(d => d.Id))));
            }

            return catalogTemplateElement;
        }
    }
}
