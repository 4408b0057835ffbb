/*
 * Drives a modal catalog dialog on top of CatalogViewModel by adding view state, navigation
 * between a tree view and a list view, and a running count of checked templates. LoadCatalog first
 * runs the base load. It then queries the root object to decide whether to show the password
 * warning, refreshes the count and unlocks the view. User checks refresh the count, and
 * GenerateCatalog refuses to run when nothing is checked. The Details overloads select an item,
 * switch views and then queue dispatcher work that brings the item into view. CloseDialog reports
 * a MessageBoxResult through the injected feedback object.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    public class CatalogDialogViewModel: CatalogViewModel
    {
        /// <summary>
        /// Receives the dialog's result in CloseDialog; when it is null, both CloseDialog overloads
        /// do nothing.
        /// </summary>
        private readonly IModalDialogFeedback dialog;
        private bool showState;
        private CatalogBaseTemplateViewModel selectedTemplate;
        private CatalogReferenceViewModel selectedReference;
        private string actionDescription;
        private string dialogDescription;
        private bool warningVisiblity;
        private string emptyFlatListMessage;
        private string emptyTreeListMessage;
        private string warningMessage;
        private string countMessage;
        private bool showOnlySelected;
        private bool passwordWarningVisiblity;
        private string lockMessage;
        private bool isListView;
        private bool showDetails;
        private string dependenciesPanelTitle;
        private string hooksPanelTitle;
        private string dependenciesPanelEmpty;
        private string hooksPanelTitleEmpty;

        /// <summary>
        /// Constructor
        /// </summary>
        public CatalogDialogViewModel(List<Entity> sender, IViewFrame frame, IModalDialogFeedback dialog) :
            base(sender, frame)
        {
            this.dialog = dialog;
            // Panel titles and empty-panel texts come from resource strings, so they follow the
            // current UI culture at construction time.
            DependenciesPanelTitle = Strings.LxCatalogxDependenciesPanel;
            HooksPanelTitle = Strings.LxCatalogxSelectedDependencies;
            DependenciesPanelEmpty = Strings.MsgxEmptyRequered;
            HooksPanelTitleEmpty = Strings.MsgxEmptyExportDependency;
            // This sets PasswordWarningVisible, which is a separate property from
            // PasswordWarningVisiblity; only the latter is set by LoadCatalog.
            PasswordWarningVisible = true;
            // Runs after the initial state is set so that command availability reflects it from
            // the start.
            UpdateCommands();
        }

        [RaisePropertyChanged]
        public bool ShowState
        {
            get { return showState; }
            set
            {
                // Like most setters here, this compares before assigning, so assigning the current
                // value again raises no change notification.
                if (showState != value)
                {
                    showState = value;
                    RaiseViewModelPropertyChanged("ShowState");
                }
            }
        }

        protected override void LoadCatalog(XElement catalog, params object[] args)
        {
            base.LoadCatalog(catalog, args);
            // The direct cast throws InvalidCastException if the query result is not a
            // ResultObject<Root>, and reading through a null Result throws NullReferenceException.
            bool result = ((ResultObject<Root>)Frame.DomainObjectService.ExecuteQuery(new GetRoot()).Result).Result.EnforceOfflineSecurity;
            // String.Equals here is ordinal and case-sensitive; a template with a null ClassName
            // makes this throw, and so does a null BaseTemplates collection.
            bool comparison = BaseTemplates.Any(template => template.ClassName.Equals("JaldeMex.ProcessExpert.Unity.Templatization.Logic"));

            // The warning is only ever switched on here, never off. For example, when offline
            // security is enforced and any template has the matching class name, the warning shows
            // and stays shown for later loads.
            if (result & comparison)
            {
                PasswordWarningVisiblity = true;
            }

            UpdateResume();
            // isLock starts true, so the view stays locked until the catalog has loaded and the
            // count is refreshed.
            IsLock = false;
        }

        [RaisePropertyChanged]
        public CatalogBaseTemplateViewModel SelectedTemplate
        {
            get { return selectedTemplate; }

            set
            {
                if (selectedTemplate != value)
                {
                    selectedTemplate = value;
                    RaiseViewModelPropertyChanged("SelectedTemplate");
                }
            }
        }

        [RaisePropertyChanged]
        public CatalogReferenceViewModel SelectedReference
        {
            get { return selectedReference; }

            set
            {
                if (selectedReference != value)
                {
                    selectedReference = value;
                    RaiseViewModelPropertyChanged("SelectedReference");
                }
            }
        }

        [RaisePropertyChanged]
        public string ActionDescription
        {
            get { return actionDescription; }
            set
            {
                if (actionDescription != value)
                {
                    actionDescription = value;
                    RaiseViewModelPropertyChanged("ActionDescription");
                }
            }
        }

        [RaisePropertyChanged]
        public string DialogDescription
        {
            get { return dialogDescription; }
            set
            {
                if (dialogDescription != value)
                {
                    dialogDescription = value;
                    RaiseViewModelPropertyChanged("DialogDescription");
                }
            }
        }

        [RaisePropertyChanged]
        public bool WaringVisiblity
        {
            get { return warningVisiblity; }
            protected set
            {
                if (warningVisiblity != value)
                {
                    warningVisiblity = value;
                    RaiseViewModelPropertyChanged("WaringVisiblity");
                }
            }
        }

        [RaisePropertyChanged]
        public string EmptyFlatListMessage
        {
            get { return emptyFlatListMessage; }
            set
            {
                if (emptyFlatListMessage != value)
                {
                    emptyFlatListMessage = value;
                    RaiseViewModelPropertyChanged("EmptyFlatListMessage");
                }
            }
        }

        [RaisePropertyChanged]
        public string EmptyTreeListMessage
        {
            get { return emptyTreeListMessage; }
            set
            {
                if (emptyTreeListMessage != value)
                {
                    emptyTreeListMessage = value;
                    RaiseViewModelPropertyChanged("EmptyTreeListMessage");
                }
            }
        }

        [RaisePropertyChanged]
        public string WarningMessage
        {
            get { return warningMessage; }
            set
            {
                if (warningMessage != value)
                {
                    warningMessage = value;
                    RaiseViewModelPropertyChanged("WarningMessage");
                }
            }
        }

        [RaisePropertyChanged]
        public string CountMessage
        {
            get { return countMessage; }
            set
            {
                if (countMessage != value)
                {
                    countMessage = value;
                    RaiseViewModelPropertyChanged("CountMessage");
                }
            }
        }

        [RaisePropertyChanged]
        public bool ShowOnlySelected
        {
            get { return showOnlySelected; }
            set
            {
                if (showOnlySelected != value)
                {
                    showOnlySelected = value;
                    RaiseViewModelPropertyChanged("ShowOnlySelected");
                }
            }
        }

        [RaisePropertyChanged]
        public bool PasswordWarningVisiblity
        {
            get { return passwordWarningVisiblity; }
            protected set
            {
                if (passwordWarningVisiblity != value)
                {
                    passwordWarningVisiblity = value;
                    RaiseViewModelPropertyChanged("PasswordWarningVisiblity");
                }
            }
        }

        /// <summary>
        /// Unlike the guarded properties, IsLock raises a notification on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        private bool isLock = true;

        public bool IsLock
        {
            get { return isLock; }
            set
            {
                isLock = value;
                RaiseViewModelPropertyChanged("IsLock");
            }
        }

        [RaisePropertyChanged]
        public string LockMessage
        {
            get { return lockMessage; }
            set
            {
                if (lockMessage != value)
                {
                    lockMessage = value;
                    RaiseViewModelPropertyChanged("LockMessage");
                }
            }
        }

        /// <summary>
        /// isTreeView starts true and isListView starts false, so the dialog opens in tree view.
        /// </summary>
        private bool isTreeView = true;

        public bool IsTreeView
        {
            get { return isTreeView; }
            set
            {
                isTreeView = value;
                RaiseViewModelPropertyChanged("IsTreeView");
            }
        }


        [RaisePropertyChanged]
        public bool IsListView
        {
            get { return isListView; }
            set
            {
                if (isListView != value)
                {
                    isListView = value;
                    RaiseViewModelPropertyChanged("IsListView");
                }
            }
        }

        [RaisePropertyChanged]
        public bool ShowDetails
        {
            get { return showDetails; }
            set
            {
                if (showDetails != value)
                {
                    showDetails = value;
                    RaiseViewModelPropertyChanged("ShowDetails");
                }
            }
        }

        /// <summary>
        /// This auto property raises no change notification, so bindings do not see later changes
        /// to it.
        /// </summary>
        public bool ErrorState { get; set; }

        private bool hierarchyEnabled = true;

        /// <summary>
        /// Every assignment calls OnHierarchyEnabledChange before notifying, even when the value is
        /// unchanged, and the base override switches to tree view whichever value is set.
        /// </summary>
        public bool HierarchyEnabled
        {
            get { return hierarchyEnabled; }
            set
            {
                hierarchyEnabled = value;
                OnHierarchyEnabledChange(value);
                RaiseViewModelPropertyChanged("HierarchyEnabled");
            }
        }


        [RaisePropertyChanged]
        public string DependenciesPanelTitle
        {
            get { return dependenciesPanelTitle; }

            set
            {
                if (dependenciesPanelTitle != value)
                {
                    dependenciesPanelTitle = value;
                    RaiseViewModelPropertyChanged("DependenciesPanelTitle");
                }
            }
        }

        [RaisePropertyChanged]
        public string HooksPanelTitle
        {
            get { return hooksPanelTitle; }
            set
            {
                if (hooksPanelTitle != value)
                {
                    hooksPanelTitle = value;
                    RaiseViewModelPropertyChanged("HooksPanelTitle");
                }
            }
        }

        [RaisePropertyChanged]
        public string DependenciesPanelEmpty
        {
            get { return dependenciesPanelEmpty; }
            set
            {
                if (dependenciesPanelEmpty != value)
                {
                    dependenciesPanelEmpty = value;
                    RaiseViewModelPropertyChanged("DependenciesPanelEmpty");
                }
            }
        }

        [RaisePropertyChanged]
        public string HooksPanelTitleEmpty
        {
            get { return hooksPanelTitleEmpty; }
            set
            {
                if (hooksPanelTitleEmpty != value)
                {
                    hooksPanelTitleEmpty = value;
                    RaiseViewModelPropertyChanged("HooksPanelTitleEmpty");
                }
            }
        }

        public bool PasswordWarningVisible { get; protected set; }
        /// <summary>
        /// Subclasses can override this; the base version forces tree view and refreshes commands
        /// regardless of the value passed.
        /// </summary>
        protected virtual void OnHierarchyEnabledChange(bool value)
        {
            ChangeToTree();
            UpdateCommands();
        }

        /// <summary>
        /// Commands are refreshed after the toggle because their availability can depend on whether
        /// details are shown.
        /// </summary>
        public void SwitchDetails()
        {
            ShowDetails = !ShowDetails;
            UpdateCommands();
        }

        /// <summary>
        /// The choice depends only on IsTreeView, so if both view flags are true the result is list
        /// view.
        /// </summary>
        public void SwitchView()
        {
            if (IsTreeView)
            {
                ChangeToList();
            }
            else
            {
                ChangeToTree();
            }
        }

        /// <summary>
        /// ChangeToTree and ChangeToList set both flags so they stay opposite; setting IsTreeView
        /// or IsListView on its own can leave both true or both false.
        /// </summary>
        public void ChangeToTree()
        {
            IsListView = false;
            IsTreeView = true;
            UpdateCommands();
        }

        public void ChangeToList()
        {
            IsTreeView = false;
            IsListView = true;
            UpdateCommands();
        }

        /// <summary>
        /// BringTemplate is queued at Render priority, so it runs after pending Normal and DataBind
        /// work, such as the bindings updated by the switch to list view.
        /// </summary>
        public void Details(CatalogBaseTemplateViewModel sender)
        {
            ShowDetails = true;
            ChangeToList();
            sender.IsSelected = true;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => BringTemplate(sender)));
        }

        /// <summary>
        /// Focus expands the ancestors before selection so that the reference's tree node exists
        /// and is visible when BringReference runs.
        /// </summary>
        public void Details(CatalogReferenceViewModel sender)
        {
            ShowDetails = true;
            ChangeToTree();
            Focus(sender);
            sender.IsSelected = true;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                new Action(() => BringReference(sender)));
        }

        /// <summary>
        /// Walks up the Parent chain and expands each ancestor but not the sender itself. For a
        /// reference under B under A, B is expanded, then A, and the walk stops because A has no
        /// parent.
        /// </summary>
        private static void Focus(CatalogHierarchyViewModel sender)
        {
            if (sender.Parent == null)
            {
                return;
            }

            sender.Parent.IsExpanded = true;
            Focus(sender.Parent);
        }

        /// <summary>
        /// The count summary is refreshed after the base has applied the user's check change.
        /// </summary>
        internal override void CheckByUser()
        {
            base.CheckByUser();
            UpdateResume();
        }

        /// <summary>
        /// Subclasses can redefine what counts as a selection; the base version is true when at
        /// least one template is checked.
        /// </summary>
        protected virtual bool HasItems()
        {
            return BaseTemplates.Any(t => t.IsChecked);
        }

        /// <summary>
        /// Because the setter only notifies on change, clearing the selection at background
        /// priority lets the same reference be brought into view again later.
        /// </summary>
        private void BringReference(CatalogReferenceViewModel sender)
        {
            SelectedReference = sender;

            DispatchHelper.DispatcherQueueBackground(() =>
            {
                SelectedReference = null;
            });
        }

        private void BringTemplate(CatalogBaseTemplateViewModel sender)
        {
            SelectedTemplate = sender;

            DispatchHelper.DispatcherQueueBackground(() =>
            {
                SelectedReference = null;
            });
        }

        /// <summary>
        /// For example, with 3 of 10 templates checked, the resource format receives 3 and 10. When
        /// BaseTemplates is null the message is empty.
        /// </summary>
        private void UpdateResume()
        {
            CountMessage = BaseTemplates != null
                ? string.Format(CultureInfo.CurrentCulture, Strings.MsgxCollectionFilter,
                    BaseTemplates.Count(t => t.IsChecked), BaseTemplates.Count)
                : string.Empty;

            // ItemsSelected has no backing field and no setter, so a notification must be raised
            // here for bindings to re-read it whenever the checks change.
            RaiseViewModelPropertyChanged("ItemsSelected");
        }

        public bool ItemsSelected
        {
            // Recomputed on every read through the virtual HasItems, so overrides change its
            // result.
            get { return HasItems(); }
        }

        /// <summary>
        /// Reports Cancel as the result, which is the same as calling the overload with
        /// MessageBoxResult.Cancel.
        /// </summary>
        protected void CloseDialog()
        {
            if (dialog != null)
            {
                dialog.Invoked(MessageBoxResult.Cancel);
            }
        }

        protected void CloseDialog(MessageBoxResult result)
        {
            if (dialog != null)
            {
                dialog.Invoked(result);
            }
        }

        /// <summary>
        /// With no checked template, this shows a blocking message that names ActionDescription and
        /// returns without calling the base generation.
        /// </summary>
        protected override void GenerateCatalog(object args)
        {
            if (!HasItems())
            {
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this,
                    string.Format(CultureInfo.CurrentCulture, Strings.MsgxCatalogxEmptySelection, ActionDescription),
                    ActionDescription, "Library", MessageBoxButton.OK,
                    MessageBoxImage.Asterisk, MessageBoxResult.OK, false);
                return;
            }

            base.GenerateCatalog(args);
        }

    }
}
