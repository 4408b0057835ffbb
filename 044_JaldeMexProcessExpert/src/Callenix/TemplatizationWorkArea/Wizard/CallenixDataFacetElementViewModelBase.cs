/*
 * Models one node in the wizard's data facet tree. Each node holds a name, a type and its child
 * nodes in DataFacetsCollection. A node can open a dialog to add a child tag, or ask before
 * removing itself from its parent's collection. Renaming runs through the ElementName setter:
 * after Rename sets IsEditing, each new name is checked for identifier format and for uniqueness
 * among the owner page's tags, and any error turns off the wizard's Next button. The last accepted
 * name is kept so that CancelRename can put it back and turn Next on again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Wizard;
using MessageBox = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using WPF = JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    public class VjcDataFacetElementViewModelBase : InteractiveViewModelBase, IRenamable
    {
        #region Members

        private string elementName;
        private readonly IViewFrame frame;
        private string type;
        private bool isDefaultAdd;
        private bool canAddTag;
        private bool canDeleteTag;
        private bool isExpanded;
        private RelayCommand addTagCommand;
        private RelayCommand deleteTagCommand;
        /// <summary>
        /// Turns on validation in the ElementName setter; Rename sets it.
        /// </summary>
        private bool isEditing;
        private bool cancelEditing;

        #endregion

        #region Properties

        public string ElementName
        {
            get { return elementName; }
            set
            {
                // A changed name is stored at once, even when it then fails validation, so the
                // bound text shows what was typed while lastValidIdentifier keeps the name
                // CancelRename falls back to.
                if (elementName != value)
                {
                    elementName = value;
                    // Outside editing, for example when the constructor sets the first name, the
                    // name is taken as valid without checks. While editing with no Owner, it is
                    // stored but neither checked nor recorded as the last valid name.
                    if (IsEditing)
                    {
                        // Validate data facet name
                        if (this.Owner != null)
                        {
                            string errorMessage;
                            // Format is checked before uniqueness, so a name failing both reports
                            // only the format message.
                            if (!WizardHelper.ValidateIdentifierFormat(value, out errorMessage, true))
                            {
                                this.InvalidIdentifierError("ElementName", errorMessage);
                            }
                            else if (this.Owner.GetAllTagIdentifiersExceptSelected().Contains(value))
                            {
                                this.InvalidIdentifierError("ElementName", "Tag name should be unique");
                            }
                            else
                            {
                                elementName = value;
                                // Errors are removed, and Next re-enabled, only when some are
                                // present.
                                if (this.HasErrors)
                                {
                                    this.RemoveErrors("ElementName");
                                }
                                this.SetLastValidIdentifier(value);
                            }
                        }
                    }
                    else
                    {
                        this.SetLastValidIdentifier(value);
                    }
                    this.RaiseViewModelPropertyChanged("ElementName");
                }
            }
        }

        [RaisePropertyChanged]
        public string Type
        {
            get { return type; }
            set
            {
                if (type != value)
                {
                    type = value;
                    this.RaiseViewModelPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Starts empty and only takes non-blank names, so CancelRename restores nothing until a
        /// non-blank name has been accepted.
        /// </summary>
        private string lastValidIdentifier = string.Empty;

        [RaisePropertyChanged]
        public bool IsDefaultAdd
        {
            get { return isDefaultAdd; }
            set
            {
                if (isDefaultAdd != value)
                {
                    isDefaultAdd = value;
                    this.RaiseViewModelPropertyChanged("IsDefaultAdd");
                }
            }
        }

        [RaisePropertyChanged]
        public virtual bool CanAddTag
        {
            get { return canAddTag; }
            set
            {
                if (canAddTag != value)
                {
                    canAddTag = value;
                    this.RaiseViewModelPropertyChanged("CanAddTag");
                }
            }
        }

        [RaisePropertyChanged]
        public virtual bool CanDeleteTag
        {
            get { return canDeleteTag; }
            set
            {
                if (canDeleteTag != value)
                {
                    canDeleteTag = value;
                    this.RaiseViewModelPropertyChanged("CanDeleteTag");
                }
            }
        }

        public WizardConfigureElementVariableViewModel ControlInterfaceViewmodel { get; set; }

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        public string SelectedTag { get; set; }

        public string OriginalName { get; set; }
        #endregion

        #region Commands

        public RelayCommand AddTagCommand
        {
            get
            {
                // Created on first read and reused afterwards, so bindings always get the same
                // command instance.
                addTagCommand = addTagCommand ?? new RelayCommand(AddTag);
                return addTagCommand;
            }
        }

        public RelayCommand DeleteTagCommand
        {
            get
            {
                deleteTagCommand = deleteTagCommand ?? new RelayCommand(DeleteTag);
                return deleteTagCommand;
            }
        }
        #endregion

        public IViewFrame Frame
        {
            get
            {
                return frame;
            }
        }

        /// <summary>
        /// Child nodes: ShowAddTagDialog adds to this collection, and a child's DeleteTag removes
        /// the child from its Parent's collection.
        /// </summary>
        public ObservableCollection<VjcDataFacetElementViewModelBase> DataFacetsCollection { get; private set; }

        public DataFacetWizardPageViewModel Owner { get; set; }

        public VjcDataFacetElementViewModelBase Parent { get; set; }

        [RaisePropertyChanged]
        public bool IsEditing
        {
            get { return isEditing; }
            set
            {
                if (isEditing != value)
                {
                    isEditing = value;
                    this.RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        [RaisePropertyChanged]
        public bool CancelEditing
        {
            get { return cancelEditing; }
            set
            {
                if (cancelEditing != value)
                {
                    cancelEditing = value;
                    this.RaiseViewModelPropertyChanged("CancelEditing");
                }
            }
        }

          #region Constructor

        /// <summary>
        /// ElementName is set while IsEditing is still false, so the initial name skips validation
        /// and becomes the last valid identifier if it is non-blank. This is why it can be set
        /// before Owner and frame are assigned.
        /// </summary>
        public VjcDataFacetElementViewModelBase(string name, string type, bool isDefaultAdd, DataFacetWizardPageViewModel owner, VjcDataFacetElementViewModelBase parent, IViewFrame frame)
            : base(frame)
        {
            this.ElementName = name;
            this.Type = type;
            this.IsDefaultAdd = isDefaultAdd;
            this.frame = frame;
            this.Owner = owner;
            this.Parent = parent;
            DataFacetsCollection = new ObservableCollection<VjcDataFacetElementViewModelBase>();
        }
        #endregion

        #region IRename

        private void SetLastValidIdentifier(string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
            {
                lastValidIdentifier = value;
            }
        }

        /// <summary>
        /// Assumes Frame.Content is a TemplateWizardViewModel and turns its Next button back on as
        /// the property's validation errors are cleared.
        /// </summary>
        protected void RemoveErrors(string propertyName)
        {
            (this.Frame.Content as TemplateWizardViewModel).EnableNextButton = true;
            this.RemoveValidationErrors(propertyName);
        }

        /// <summary>
        /// Reports the message through ValidateObject as a failed Result, marking the property
        /// invalid, and turns Next off on the same TemplateWizardViewModel.
        /// </summary>
        protected void InvalidIdentifierError(string propertyName, string error)
        {
            (this.Frame.Content as TemplateWizardViewModel).EnableNextButton = false;
            Result result = new Result { IsSuccess = false, ReasonForFailure = error };
            this.ValidateObject(result, propertyName);
        }

        /// <summary>
        /// With errors present, the clean-up is queued at background dispatcher priority instead of
        /// running at once: errors are removed, the name is reset to the last valid one if it
        /// differs, and Next is enabled. Without errors, only Next is enabled.
        /// </summary>
        public virtual void CancelRename(string propertyName)
        {
            if (this.HasErrors)
            {
                WPF.DispatchHelper.DispatcherQueueBackground(() =>
                                                                 {
                                                                     RemoveValidationErrors(propertyName);
                                                                     if (!string.IsNullOrWhiteSpace(lastValidIdentifier) &&
                                                                         !(ElementName.Equals(lastValidIdentifier)))
                                                                     {
                                                                         // Goes through the setter, so the view is notified
                                                                         // of the restored name.
                                                                         ElementName = lastValidIdentifier;
                                                                     }
                                                                     (this.Frame.Content as TemplateWizardViewModel).EnableNextButton = true;
                                                                 });
            }
            else
            {
                (this.Frame.Content as TemplateWizardViewModel).EnableNextButton = true;
            }
        }
        #endregion

         #region IRename

        /// <summary>
        /// Both items are true only for a node with CanDeleteTag set and a non-blank Type; every
        /// other node gets (false, false).
        /// </summary>
        public virtual Tuple<bool, bool> CanRename()
        {
            if (this.CanDeleteTag && !string.IsNullOrWhiteSpace(this.Type))
            {
                return new Tuple<bool, bool>(true, true);
            }
            return new Tuple<bool, bool>(false, false);
        }

        /// <summary>
        /// Only sets IsEditing; validation then happens in the ElementName setter as the name
        /// changes.
        /// </summary>
        public void Rename()
        {
            this.IsEditing = true;
        }
          #endregion

        #region command

        /// <summary>
        /// Does nothing here, and AddTagCommand calls it, so the command has an effect only where a
        /// derived class overrides this.
        /// </summary>
        protected virtual void AddTag()
        {
        }

        /// <summary>
        /// Builds a confirmation that shows the name, the type and an empty description line, with
        /// an icon key looked up from Type. The node leaves Parent.DataFacetsCollection only when
        /// the user answers Yes; No is the default button.
        /// </summary>
        protected virtual void DeleteTag()
        {
            var iconProvider = Frame.IconResourceKey;
            Helper.TypeNameToIconResourceKey.TryGetValue(Type, out iconProvider);
            var messageDetail = new List<string>
                                      {
                                          ElementName,
                                          string.Format(
                                              CultureInfo.InvariantCulture,
                                              TextResources.DetailInformation,
                                              TextResources.SWType,
                                              Type)
                                      };
            messageDetail.Add(
                string.Format(
                    CultureInfo.InvariantCulture,
                    TextResources.DetailInformation,
                    TextResources.SWDescription,
                    string.Empty));
            var messageDetails = new MessageBox.MessageBoxDetail(messageDetail, iconProvider, this.Frame);
            var messageToDisplay = string.Format(
                                                CultureInfo.CurrentUICulture,
                                                TextResources.DeleteConfirmationMessage, Type);
            var caption = string.Format(
                CultureInfo.InvariantCulture,
                "{0}: {1}",
                ElementName,
                TextResources.ActionDelete);
            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.Frame,
                messageToDisplay,
                caption,
                iconProvider,
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No,
                messageDetails) == MessageBoxResult.Yes)
            {
                Parent.DataFacetsCollection.Remove(this);
            }
        }

        /// <summary>
        /// Offers tagsList in a modal dialog and, on OK, adds one new child under this node. Spaces
        /// are stripped from the chosen entry before the owner makes it unique, so choosing "My
        /// Tag" first yields "MyTag", while the child's Type keeps the text as chosen.
        /// </summary>
        protected void ShowAddTagDialog(List<string> tagsList)
        {
            AddTagsDialog tagWindow = new AddTagsDialog();
            tagWindow.Title = VjcTemplatizationTexts.AddTagTitle;
            AddTagsDialogViewModel vm = new AddTagsDialogViewModel(tagsList, tagWindow);
            tagWindow.DataContext = vm;
            if (ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(this.Frame, tagWindow) == MessageBoxResult.OK)
            {
                var tagName = vm.SelectedItem?.Replace(" ", string.Empty);
                // A blank or missing selection ends here without adding anything.
                if (!string.IsNullOrWhiteSpace(tagName))
                {
                    var updatedName = Owner.GenerateUniqueIdentifier(tagName);
                    // New children can always be deleted, but can take their own tags only when
                    // the chosen entry is the variable tag.
                    var tagViewModel = new VjcDataFacetElementViewModel(updatedName, vm.SelectedItem, false, this.Owner, this, frame)
                    {
                        CanAddTag = vm.SelectedItem.Equals(VjcTemplatizationTexts.VariableTag),
                        CanDeleteTag = true
                    };
                    DataFacetsCollection.Add(tagViewModel);
                    IsExpanded = true;
                    // Selection is queued at background priority, so it runs after the current
                    // dispatcher work, once the child has been added and this node expanded.
                    WPF.DispatchHelper.DispatcherQueueBackground(() => { this.Owner.SelectedDataFacetItem = tagViewModel; });
                }
            }
        }

        #endregion
    }
}
