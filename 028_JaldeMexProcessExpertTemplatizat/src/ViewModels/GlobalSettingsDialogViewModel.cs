using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems.Queries;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Domain.Settings;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Settings Dialog View Model
    /// </summary>
    public class GlobalSettingsDialogViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        #region variables
        /// <summary>
        /// group
        /// </summary>
        private GraphGroup group;

        /// <summary>
        /// reference for Root
        /// </summary>
        private Root rootInstance = null;

        /// <summary>
        /// View frame
        /// </summary>
        private readonly IViewFrame frame;

        /// <summary>
        /// user preference setting
        /// </summary>
        private static readonly string UserPreferencesKeyName = $"{CommonResources.Constants.RegistryKey}\\UserPreferences";

        /// <summary>
        /// Indicates to close the view-model
        /// </summary>
        private bool close;

        /// <summary>
        /// Gets a value indicating whether the values are handled or not
        /// </summary>
        private bool isHandled = false;

        /// <summary>
        /// Indicates whether the item is expanded
        /// </summary>
        private bool isExpanded = false;

        /// <summary>
        /// Tree Items to load
        /// </summary>
        private IObservableCollection<InteractiveViewModelBase> treeItems;

        /// <summary>
        /// Command for the auto deferred selection change
        /// </summary>
        private RelayCommand<System.Windows.Controls.SelectionChangedEventArgs> autoDeferredSelectionChanged;

        /// <summary>
        /// Desctription for seelction of tree items
        /// </summary>
        private string desc;

        public bool autodeferred;

        /// <summary>
        /// Selected tree item
        /// </summary>
        private GlobalSettingsViewModel selectedTreeItem;

        /// <summary>
        /// whether the IsAutoDeferred setting panel visible or not
        /// </summary>
        private bool isAutoDeferredSettings;

        /// <summary>
        /// Indicates the old value
        /// </summary>
        private bool oldValue;

        /// <summary>
        /// Indicates the new value
        /// </summary>
        private bool newValue;
        #endregion

        /// <summary>
        /// Gets or sets the GlobalSettings Model
        /// </summary>
        public GlobalSettingsViewModel globalSettingsViewModel { get; set; }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to close the view-model or not
        /// </summary>
        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return close;
            }

            set
            {
                if (close != value)
                {
                    this.close = value;
                    this.RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the item is expanded
        /// </summary>
        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }

            set
            {
                if (isExpanded != value)
                {
                    this.isExpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Gets or sets collection of the tree items to display.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
        [RaisePropertyChanged]
        public IObservableCollection<InteractiveViewModelBase> TreeItems
        {
            get
            {
                return treeItems;
            }

            set
            {
                if (this.treeItems != value)
                {
                    this.treeItems = value;
                    this.RaiseViewModelPropertyChanged("TreeItems");
                }
            }
        }

        /// <summary>
        /// Command to close the Global Settings Dialog View Model
        /// </summary>
        public RelayCommand<RoutedEventArgs> CloseSettingsDialogCommand { get; set; }

        /// <summary>
        /// Command to cancel close the Global Settings Dialog View Model
        /// </summary>
        public RelayCommand<RoutedEventArgs> CancelCloseSettingsDialogCommand { get; set; }

        /// <summary>
        /// Gets Command
        /// </summary>
        public RelayCommand<System.Windows.Controls.SelectionChangedEventArgs> AutoDeferredSelectionChangeCommand
        {
            get
            {
                // The command is created the first time it is read and reused after that.
                this.autoDeferredSelectionChanged = this.autoDeferredSelectionChanged ?? new RelayCommand<System.Windows.Controls.SelectionChangedEventArgs>(this.AutoDeferredSelectionChanged);
                return this.autoDeferredSelectionChanged;
            }
        }

        /// <summary>
        /// Gets or sets settings description
        /// </summary>
        [RaisePropertyChanged]
        public string Description
        {
            get
            {
                return this.desc;
            }

            set
            {
                if (this.desc != value)
                {
                    this.desc = value;
                    this.RaiseViewModelPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Auto Assign Flags List
        /// </summary>
        private System.Collections.Generic.List<bool> AutodeferredValues = new System.Collections.Generic.List<bool>()
        {
            true,
            false
        };

        /// <summary>
        /// AutoDeferred Settings
        /// </summary>
        public System.Collections.Generic.List<bool> AutoAssignFlags
        {
            get
            {
                // The list order sets the index rule used throughout: index 0 is true and index 1
                // is false.
                return AutodeferredValues;
            }

            set
            {
                AutodeferredValues = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the auto deferred settings panel is visible or not
        /// </summary>
        [RaisePropertyChanged]
        public bool IsAutoDeferredSettings
        {
            get
            {
                return this.isAutoDeferredSettings;
            }
            set
            {
                if (this.isAutoDeferredSettings != value)
                {
                    this.isAutoDeferredSettings = value;
                    this.RaiseViewModelPropertyChanged("IsAutoDeferredSettings");
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected tree item.
        /// </summary>
        public GlobalSettingsViewModel SelectedTreeItem
        {
            get
            {
                return this.selectedTreeItem;
            }

            set
            {
                // Selecting the same item again does nothing, so the description and panel are not
                // reset.
                if (value != this.selectedTreeItem)
                {
                    this.selectedTreeItem = value;
                    // The description is cleared first so that a null selection leaves it empty.
                    this.Description = string.Empty;
                    if (this.selectedTreeItem != null)
                    {
                        // The Settings parent node hides the choice panel, and both child settings
                        // show it.
                        if (string.Equals(Strings.Settings, this.selectedTreeItem.Identifier))
                        {
                            this.IsAutoDeferredSettings = false;
                        }
                        else if (string.Equals(Strings.TemplateEditors, this.selectedTreeItem.Identifier))
                        {
                            this.IsAutoDeferredSettings = true;
                        }
                        else if (string.Equals(Strings.ControlFacetSetting, this.selectedTreeItem.Identifier))
                        {
                            this.IsAutoDeferredSettings = true;
                        }
                    }

                    if (null != this.selectedTreeItem)
                    {
                        this.Description = this.selectedTreeItem.Descrption;
                        // SelectedIndex and IsEnabled pass through to the selected item, so both
                        // are raised again to refresh the view for the new item.
                        this.SelectedIndex = this.selectedTreeItem.SelectedIndex;
                        this.RaiseViewModelPropertyChanged(() => this.SelectedIndex);
                        this.RaiseViewModelPropertyChanged(() => this.IsEnabled);
                        this.selectedTreeItem.IsLoaded = true;
                    }

                    this.RaiseViewModelPropertyChanged(() => this.SelectedTreeItem);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Index
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // This throws while no item is selected, because it reads straight through
                // SelectedTreeItem.
                return this.SelectedTreeItem.SelectedIndex;
            }

            set
            {
                if (value != this.SelectedTreeItem.SelectedIndex)
                {
                    this.SelectedTreeItem.SelectedIndex = value;
                    this.RaiseViewModelPropertyChanged(() => this.SelectedIndex);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the selected setting is enabled
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                // Like SelectedIndex, this reads through SelectedTreeItem and needs an item to be
                // selected.
                return this.SelectedTreeItem.IsEnabled;
            }

            set
            {
                if (value != this.SelectedTreeItem.IsEnabled)
                {
                    this.SelectedTreeItem.IsEnabled = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsEnabled);
                }
            }
        }

        /// <summary>
        /// Update the AutoDeferred Setting in the user preferences
        /// </summary>
        /// <param name="settingsValue">Auto Deferred Setting</param>
        private void UpdateAutoDeferred(bool settingsValue)
        {
            UserPreferences.SaveUsergGlobalSettings("GT_AutoDeferredSettings", settingsValue);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalSettingsDialogViewModel" /> class.
        /// </summary>
        /// <param name="model">Represents model parameter</param>
        /// <param name="frame">Represents frame parameter</param>
        /// <param name="parentViewModel">Represents container item parameter</param>
        public GlobalSettingsDialogViewModel(System.Collections.Generic.List<Entity> model, IViewFrame frame, GraphGroup parentViewModel)
            : base(model, frame)
        {
            this.frame = frame;
            this.TreeItems = new ObservableCollection<InteractiveViewModelBase>();

            this.CloseSettingsDialogCommand = new RelayCommand<RoutedEventArgs>(this.CloseSettingsDialog);
            this.CancelCloseSettingsDialogCommand = new RelayCommand<RoutedEventArgs>(this.CancelCloseSettingsDialog);

            var parentNode = new GlobalSettingsViewModel(model, this.frame)
            {
                Identifier = Strings.Settings,
                IsExpanded = true
            };
            this.globalSettingsViewModel = parentNode;

            this.TreeItems.Add(parentNode);

            var templateEditorsViewModel = new GlobalSettingsViewModel(model, this.frame)
            {
                Identifier = Strings.TemplateEditors,
                Descrption = "Defer New Parameters And Interfaces Automatically"
            };
            parentNode.ChildTreeItems.Add(templateEditorsViewModel);

            var controlTemplateFacetSetting = new GlobalSettingsViewModel(model, this.frame)
            {
                Identifier = Strings.ControlFacetSetting,
                Descrption = "Control constituent application password protection"
            };
            parentNode.ChildTreeItems.Add(controlTemplateFacetSetting);

            if (parentNode.ChildTreeItems.Any())
            {
                // The first child is selected on a background dispatcher pass, so the constructor
                // completes and both children are filled in before SelectedTreeItem reads their
                // index and enabled state.
                DispatchHelper.DispatcherQueueBackground(() => this.SelectedTreeItem = (GlobalSettingsViewModel)parentNode.ChildTreeItems[0]);
            }

            // Without a Root in the model the offline security child stays unset, because
            // GetControlTemplateFacetSetting needs rootInstance.
            this.rootInstance = model.OfType<Root>().FirstOrDefault();

            // These calls run after rootInstance is set because GetControlTemplateFacetSetting
            // reads it.
            this.GetUserDefinedAutoDeferredSettings(templateEditorsViewModel);
            this.GetControlTemplateFacetSetting(controlTemplateFacetSetting);
            this.group = parentViewModel;
        }

        /// <summary>
        /// Get the ControlTemplateFacetSetting from user preferences
        /// </summary>
        /// <param name="viewModel">Represents view model</param>
        private void GetControlTemplateFacetSetting(GlobalSettingsViewModel viewModel)
        {
            if (this.rootInstance != null)
            {
                // The query result arrives later; the setting is disabled while templates are
                // system-secured, and a result that is not a bool leaves it unchanged.
                this.Frame.DomainObjectService.ExecuteQuery(new IsSystemGlobalTemplateSecured()).ProceedWith(
                    result =>
                    {
                        if (result is ResultValue<bool> typedResult)
                        {
                            viewModel.IsEnabled = !typedResult.Result;
                        }
                    });

                // Enforced offline security shows as index 0 (true) and off shows as index 1
                // (false).
                if (this.rootInstance.EnforceOfflineSecurity)
                {
                    viewModel.SelectedIndex = 0;
                    this.RaiseViewModelPropertyChanged("SelectedIndex");
                }
                else
                {
                    viewModel.SelectedIndex = 1;
                    this.RaiseViewModelPropertyChanged("SelectedIndex");
                }

                // OldValue is the stored value that CloseSettingsDialog compares against to decide
                // whether a lock and an update are needed.
                viewModel.OldValue = this.rootInstance.EnforceOfflineSecurity;
                viewModel.DisableWarningMessage = CommonResources.Resources.TextResources.DisableGlobalTemplatesSecurityConfirmation;
                viewModel.EnableWarningMessage = CommonResources.Resources.TextResources.EnableGlobalTemplatesSecuirtyConfirmation;
            }
        }

        /// <summary>
        /// Get the auto deferred setting from user preferences
        /// </summary>
        /// <param name="viewModel">Represents view model</param>
        private void GetUserDefinedAutoDeferredSettings(GlobalSettingsViewModel viewModel)
        {
            // If the subkey does not exist, regKey is null and the GetValue call throws, so the
            // catch below takes the default.
            var regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(UserPreferencesKeyName + "\\GT_AutoDeferredSettings", true);
            viewModel.IsEnabled = true;
            string regValue;
            try
            {
                // A missing value defaults to "True", which means automatic deferral is on.
                regValue = regKey.GetValue("GT_AutoDeferredSettingsKey", "True").ToString();
            }
            catch (Exception)
            {
                // When the key cannot be read, the default true is written back so the next read
                // finds it.
                regValue = "True";
                UserPreferences.SaveUsergGlobalSettings("GT_AutoDeferredSettings", true);
            }

            // The comparison ignores case, so "True" and "true" both map to index 0; any other
            // text maps to index 1.
            if (regValue.ToString().Equals("true", StringComparison.InvariantCultureIgnoreCase))
            {
                viewModel.SelectedIndex = 0;
                this.RaiseViewModelPropertyChanged("SelectedIndex");
            }
            else
            {
                viewModel.SelectedIndex = 1;
                this.RaiseViewModelPropertyChanged("SelectedIndex");
            }
        }

        /// <summary>
        /// AutoDeferred Selection Change
        /// </summary>
        /// <param name="args">Selection change args</param>
        public void AutoDeferredSelectionChanged(System.Windows.Controls.SelectionChangedEventArgs args)
        {
            // Each selection change is expected to add one item and remove one; a change with an
            // empty AddedItems or RemovedItems, such as the first binding of the list, is ignored
            // here.
            if (args.AddedItems.Count == 0 || args.RemovedItems.Count == 0)
            {
                return;
            }

            this.newValue = (bool)args.AddedItems[0];
            this.oldValue = (bool)args.RemovedItems[0];

            // If the selected setting accepts the new value, it is only marked modified and
            // nothing is written until the dialog is closed.
            if (this.SelectedTreeItem.ShowDisableWarningMessage(this.newValue))
            {
                this.SelectedTreeItem.IsSettingModified = true;
                this.RaiseViewModelPropertyChanged<int>(() => this.SelectedIndex);
                return;
            }

            // When the change is refused, warnings are switched off while the stored index is
            // pushed back to the view, so resetting the combo box does not raise the warning a
            // second time.
            this.SelectedTreeItem.CanShowWarningMessage = false;
            this.SelectedIndex = this.SelectedTreeItem.SelectedIndex;
            this.RaiseViewModelPropertyChanged<int>(() => this.SelectedIndex);
            this.SelectedTreeItem.CanShowWarningMessage = true;
        }

        /// <summary>
        /// Determines if the view-model is able to handle the query for contextual help.
        /// </summary>
        /// <param name="item">Contains data for contextual help provider.</param>
        /// <param name="invokeContext">Indicates how help was invoked</param>
        /// <returns>TRUE to indicate the view-model has been able to understand the query</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This always claims the request; GetHelpContext returns null when no child setting is
            // selected.
            return true;
        }

        /// <summary>
        /// Gets the help context to handle the information request.
        /// </summary>
        /// <param name="item">Contains data for contextual help provider.</param>
        /// <param name="invokeContext">Indicates how help was invoked</param>
        /// <returns>Returns available help context</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The Settings parent node and a missing selection both give a null help context.
            HelpContext helpContext = null;

            if (this.selectedTreeItem != null)
            {
                if (string.Equals(TemplatizationWorkArea.Resources.Base.Strings.TemplateEditors, this.selectedTreeItem.Identifier))
                {
                    helpContext = new HelpContext("GT.TemplateEntity", false, string.Empty);
                }
                else if (string.Equals(TemplatizationWorkArea.Resources.Base.Strings.ControlFacetSetting, this.selectedTreeItem.Identifier))
                {
                    helpContext = new HelpContext("GT.ManagePassword", false, string.Empty);
                }
            }

            return helpContext;
        }

        /// <summary>
        /// Close the settings dialog
        /// </summary>
        /// <param name="obj">Parameter</param>
        private void CloseSettingsDialog(RoutedEventArgs obj)
        {
            // The offline security setting is found by its identifier under the first tree item,
            // so the Settings node must stay first in TreeItems.
            var enforceTemplateSettingViewModel = (this.TreeItems.First() as GlobalSettingsViewModel).ChildTreeItems.OfType<GlobalSettingsViewModel>().FirstOrDefault(x => string.Equals(Strings.ControlFacetSetting, x.Identifier, StringComparison.OrdinalIgnoreCase));

            if (enforceTemplateSettingViewModel != null && enforceTemplateSettingViewModel.IsSettingModified)
            {
                bool newSelectedValue = false;

                // Index 0 stands for true and index 1 for false, matching the order of
                // AutoAssignFlags.
                if (enforceTemplateSettingViewModel.SelectedIndex == 0)
                {
                    newSelectedValue = true;
                }

                // Only a real change to offline security needs the lock; in that case the dialog
                // closes from OnManagePasswordCompleted, so if the group is not a GraphRoot the
                // dialog stays open.
                if (enforceTemplateSettingViewModel.OldValue != newSelectedValue)
                {
                    var graphRoot = this.group as GraphRoot;
                    if (graphRoot != null)
                    {
                        // The flag passed for the lock is the inverse of the new value, and the
                        // view model and new value travel in the state array that
                        // OnManagePasswordCompleted unpacks.
                        graphRoot.AcquireLockForPasswordSetting(!newSelectedValue, this.OnManagePasswordCompleted, new object[] { enforceTemplateSettingViewModel, newSelectedValue });
                    }
                }
                else
                {
                    // The setting was changed and then changed back, so only the editor setting is
                    // saved before closing.
                    this.ProcessEditorSettings();
                    this.Close = true;
                    this.RaiseViewModelPropertyChanged("Close");
                }
            }
            else
            {
                this.ProcessEditorSettings();
                this.Close = true;
                this.RaiseViewModelPropertyChanged("Close");
            }
        }

        /// <summary>
        /// Analyses the Global settings UI events happened.
        /// </summary>
        private void ProcessEditorSettings()
        {
            var templateEditorSettingViewModel = (this.TreeItems.First() as GlobalSettingsViewModel).ChildTreeItems.OfType<GlobalSettingsViewModel>().FirstOrDefault(x => string.Equals(Strings.TemplateEditors, x.Identifier, StringComparison.OrdinalIgnoreCase));

            if (templateEditorSettingViewModel != null && templateEditorSettingViewModel.IsSettingModified)
            {
                // The editor value is taken from its own selected index; index 0 stands for true
                // and index 1 for false.
                if (templateEditorSettingViewModel.SelectedIndex == 0)
                {
                    this.newValue = true;
                }
                else
                {
                    this.newValue = false;
                }

                // isHandled stops a later cancel from resetting the saved editor choice.
                this.isHandled = true;
                this.UpdateAutoDeferred(this.newValue);
            }
        }

        /// <summary>
        /// Executes after manage password operations have completed
        /// </summary>
        /// <param name="e">Contains GlobalSettingsViewModel and If offline secruity is enabled or not</param>
        private void OnManagePasswordCompleted(object[] e)
        {
            // The array holds the view model first and the new value second, in the order built in
            // CloseSettingsDialog.
            var viewModel = (GlobalSettingsViewModel)e[0];
            var newValue = (bool)e[1];

            // The old value sent with the update is read before OldValue is overwritten on the
            // next line.
            this.Frame.DomainObjectService.TryExecuteCommandUsingTrigger(this.rootInstance, CommandTriggers.TryUpdatePropertyOnEntity, new Core.UpdateArgs() { Expression = "EnforceOfflineSecurity", OldValue = viewModel.OldValue, NewValue = newValue }, CommandInvokingEnvironments.WorkArea);
            // OldValue now holds the stored value, so closing again without a change needs no new
            // lock.
            viewModel.OldValue = newValue;

            //// Analyses the Global settings UI events happened.
            this.ProcessEditorSettings();
            this.Close = true;
            this.RaiseViewModelPropertyChanged("Close");
        }

        /// <summary>
        /// Cancel the settings dialog
        /// </summary>
        /// <param name="args">Cancel parameter</param>
        private void CancelCloseSettingsDialog(RoutedEventArgs args)
        {
            // Cancel closes the dialog without writing the offline security setting.
            this.Close = true;

            // The editor selection is reset to the value that held before the last change, unless
            // it was already saved on close.
            if (!this.isHandled)
            {
                var templateEditorSettingViewModel = (this.TreeItems.First() as GlobalSettingsViewModel).ChildTreeItems.OfType<GlobalSettingsViewModel>().FirstOrDefault(x => string.Equals(x.Identifier, Strings.TemplateEditors, StringComparison.OrdinalIgnoreCase));

                if (templateEditorSettingViewModel != null)
                {
                    // Index 0 shows true and index 1 shows false, as in AutoAssignFlags.
                    if (this.oldValue.ToString().Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        templateEditorSettingViewModel.SelectedIndex = 0;
                    }
                    else
                    {
                        templateEditorSettingViewModel.SelectedIndex = 1;
                    }

                    this.RaiseViewModelPropertyChanged("SelectedIndex");
                }
            }
        }
    }
}
