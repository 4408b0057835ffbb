/*
 * Backs a settings dialog for one system, reached through the parent system view model's
 * namespace. The constructor queries the system's settings and builds a two-level tree: a root
 * node plus one child per child setting, with path settings kept only when the Lite product is
 * installed. It then selects the first child in the background, and the SelectedTreeItem setter
 * switches the visible editor pane and loads that pane's view model. Saving validates the bookmark
 * rows and path settings, then sends new, modified and deleted rows plus an optional path setting
 * in one command. Closing with pending changes asks whether to save, discard or cancel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Enums;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    /// <summary>
    /// Help requests are always accepted, and the help topic depends on whether the selected node
    /// is a path setting.
    /// </summary>
    public class SettingsDialogViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        #region Private fields

        /// <summary>
        /// Passed to every tree node view model built here; it is the only field the frame-only
        /// constructor sets.
        /// </summary>
        private readonly IViewFrame frame;
        /// <summary>
        /// This flag and the next one are bound to the two editor panes, and the SelectedTreeItem
        /// setter keeps at most one of them true.
        /// </summary>
        private bool isDocumentSettings;
        private bool isExportPathSettings;
        private SystemSettingsViewModel selectedTreeItem;
        private IObservableCollection<InteractiveViewModelBase> treeItems;

        /// <summary>
        /// Backs Close, which becomes true after a successful save or when there was nothing to
        /// save.
        /// </summary>
        private bool closeResult;

        #endregion

        #region Public RelayCommand
        
        public RelayCommand<System.Windows.RoutedEventArgs> SaveSettingsCommand { get; private set; }

        #endregion

        #region Public Properties

        /// <summary>
        /// Created in the full constructor and read without null checks by save and close handling.
        /// </summary>
        public BookMarkPageListViewModel BookmarkPageListViewModel { get; set; }

        /// <summary>
        /// Non-null only when the Lite product is installed, so every use is guarded by that check
        /// or by a null test.
        /// </summary>
        public GeneratedFilesPathViewModel GeneratedFilesPathViewModel { get; set; }

        public string Identifier { get; set; }

        private PeSystemViewModel ParentViewModel { get; set; }

        [RaisePropertyChanged]
        public bool IsDocumentSettings
        {
            get
            {
                return isDocumentSettings;
            }
            set
            {
                if (isDocumentSettings != value)
                {
                    isDocumentSettings = value;
                    RaiseViewModelPropertyChanged("IsDocumentSettings");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsExportPathSettings
        {
            get
            {
                return isExportPathSettings;
            }
            set
            {
                if (isExportPathSettings != value)
                {
                    isExportPathSettings = value;
                    RaiseViewModelPropertyChanged("IsExportPathSettings");
                }
            }
        }

        /// <summary>
        /// True from construction until the document viewer node is first selected, so bookmark
        /// settings are loaded into BookmarkPageListViewModel once and later reselections keep the
        /// edited rows.
        /// </summary>
        private bool IsFirstTimeLoad { get; set; }

        /// <summary>
        /// The node type decides which editor pane is visible. Each matching branch clears the
        /// other pane's flag, and the non-matching branch clears both, so only one pane is
        /// shown at a time.
        /// </summary>
        public SystemSettingsViewModel SelectedTreeItem
        {
            get
            {
                return selectedTreeItem;
            }
            set
            {
                if (value != selectedTreeItem)
                {
                    selectedTreeItem = value;
                    if (selectedTreeItem != null && selectedTreeItem.Model is DocumentViewerSetting)
                    {
                        IsDocumentSettings = true;
                        IsExportPathSettings = false;
                        // Loading happens only on the first selection; reloading on a later
                        // selection would overwrite rows the user already edited.
                        if (IsFirstTimeLoad)
                        {
                            this.BookmarkPageListViewModel.LoadDocumentViewerSettings(selectedTreeItem.Model);
                            IsFirstTimeLoad = false;
                        }
                    }
                    else if (selectedTreeItem != null && selectedTreeItem.Model is GeneratedFilesPathSetting)
                    {
                        IsExportPathSettings = true;
                        IsDocumentSettings = false;
                        // This branch can only be reached under the Lite product because other
                        // installs filter the path node out, but the view model is still
                        // null-checked. Unlike the document pane, it is reloaded on every
                        // selection.
                        if (this.GeneratedFilesPathViewModel != null)
                        {
                            this.GeneratedFilesPathViewModel.LoadGeneratedFilesPathSettings(selectedTreeItem.Model);
                        }
                    }
                    else
                    {
                        IsDocumentSettings = false;
                        IsExportPathSettings = false;
                    }

                    // The notification is raised only after the pane flags are updated, so
                    // bindings that read SelectedTreeItem already see the matching pane state.
                    RaiseViewModelPropertyChanged(
                        (Expression<Func<SystemSettingsViewModel>>)(() => SelectedTreeItem));
                }
            }
        }

        [SuppressMessage(
            "Microsoft.Usage",
            "CA2227:CollectionPropertiesShouldBeReadOnly",
            Justification = "OK")]
        [RaisePropertyChanged]
        public IObservableCollection<InteractiveViewModelBase> TreeItems
        {
            get
            {
                return treeItems;
            }
            set
            {
                if (treeItems != value)
                {
                    treeItems = value;
                    RaiseViewModelPropertyChanged("TreeItems");
                }
            }
        }
        #endregion

        #region Public Constructor

        public SettingsDialogViewModel(object model, IViewFrame frame, PeSystemViewModel viewModel)
            : base(frame)
        {
            // Set before the settings query so that the first automatic selection of the document
            // node loads the bookmark settings.
            this.IsFirstTimeLoad = true;
            this.frame = frame;
            this.ParentViewModel = viewModel;
            // Created before the query runs, because the callback adds the root node to this
            // collection.
            this.TreeItems = new ObservableCollection<InteractiveViewModelBase>();
            this.IsDocumentSettings = false;
            this.SaveSettingsCommand = new RelayCommand<System.Windows.RoutedEventArgs>(this.SaveSettings);
            this.BookmarkPageListViewModel = new BookMarkPageListViewModel(model, frame, viewModel);

            // Only the Lite product edits generated file paths; elsewhere this view model stays
            // null.
            if (BrandingResourceMapper.IsInstalledProductLite)
            {
                this.GeneratedFilesPathViewModel = new GeneratedFilesPathViewModel(model, frame, viewModel);
            }

            // The query targets the parent system's namespace. A null result, or one that is not a
            // ResultObject<SystemSettings> with a non-null Result, leaves the tree empty.
            this.Frame.DomainObjectService.ExecuteQuery(
                new Systems.Queries.GetSystemSettings() { Target = this.ParentViewModel.Model.Namespace }).ProceedWith(
               res =>
               {
                   if (res != null)
                   {
                       var result = res as ResultObject<SystemSettings>;
                       if (result != null && result.Result != null)
                       {
                           SystemSettings appSettings = result.Result;
                           SystemSettingsViewModel parentNode = new SystemSettingsViewModel(appSettings, this.frame)
                           {
                               Identifier = appSettings.SettingIdentifier,
                               IsExpanded = true
                           };
                           this.TreeItems.Add(parentNode);

                           // Example: with children [DocumentViewerSetting,
                           // GeneratedFilesPathSetting], a Lite install shows both nodes and any
                           // other install shows only the document node.
                           IEnumerable<ISystemSettings> settings = BrandingResourceMapper.IsInstalledProductLite ?
                               appSettings.ChildSettingsList :
                               appSettings.ChildSettingsList.Where(item => !(item is GeneratedFilesPathSetting));

                           foreach (var setting in settings)
                           {
                               SystemSettingsViewModel childNode = new SystemSettingsViewModel(setting, this.frame)
                               {
                                   Identifier = setting.SettingIdentifier
                               };
                               parentNode.ChildTreeItems.Add(childNode);
                           }

                           //// Select first item by default
                           if (parentNode.ChildTreeItems.Any())
                           {
                               // Selection is queued through DispatchHelper at background
                               // priority, and the SelectedTreeItem setter then shows the pane and
                               // loads its settings.
                               DispatchHelper.DispatcherQueueBackground(() => { this.SelectedTreeItem = parentNode.ChildTreeItems[0]; });
                           }
                           else
                           {
                               // With no children the document node is never auto-selected, so the
                               // first-load flag is cleared here instead.
                               this.IsFirstTimeLoad = false;
                           }
                       }
                   }
               });
        }

        /// <summary>
        /// Leaves TreeItems, BookmarkPageListViewModel, ParentViewModel and the save command unset,
        /// so members that use them require the full constructor.
        /// </summary>
        public SettingsDialogViewModel(IViewFrame frame)
            : base(frame)
        {
            this.frame = frame;
        }

        #endregion

        #region Public Resources

        [RaisePropertyChanged]
        public bool Close
        {
            get
            {
                return closeResult;
            }
            set
            {
                if (closeResult != value)
                {
                    closeResult = value;
                    RaiseViewModelPropertyChanged("Close");
                }
            }
        }

        private RelayCommand<CancellableRoutedEventArgs> closingCommand;
        public ICommand DialogClosingCommand
        {
            get
            {
                // The command is created on first read and cached in closingCommand for later
                // reads.
                return closingCommand ?? (closingCommand = new RelayCommand<CancellableRoutedEventArgs>(DialogClosing));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The event arguments are ignored and the boolean result is discarded; on success the
        /// method itself sets Close.
        /// </summary>
        private void SaveSettings(RoutedEventArgs args)
        {
            this.SaveDocumentSettingsResult();
        }

        /// <summary>
        /// Returns true when settings were saved or nothing needed saving, and false after a
        /// validation or save failure; in both false cases a message is shown.
        /// </summary>
        private bool SaveDocumentSettingsResult()
        {
            bool noErrors = true;
            // The && short-circuits, so CanSave is never called on a null path view model outside
            // the Lite product.
            bool isPathSettingsChanged = BrandingResourceMapper.IsInstalledProductLite && this.GeneratedFilesPathViewModel.CanSave();
            // AllSettings is the default when both bookmark and path changes exist; the checks
            // further down narrow it.
            SystemSettingsType settingsType = BrandingResourceMapper.IsInstalledProductLite ? SystemSettingsType.AllSettings : SystemSettingsType.DocumentViewerSettings;
            GeneratedFilesPathSettingTransient pathSetting = null;

            // A row is invalid when it has a file type but both commands are empty or whitespace;
            // for example FileType "pdf" with BookMarkCommand "  " and an empty PageCommand is
            // listed.
            var inValidFileTypes = BookmarkPageListViewModel.BookmarkPagesList.Where(item => !string.IsNullOrEmpty(item.FileType) && (string.IsNullOrEmpty(item.BookMarkCommand) || string.IsNullOrWhiteSpace(item.BookMarkCommand)) && (string.IsNullOrEmpty(item.PageCommand) || string.IsNullOrWhiteSpace(item.PageCommand))).Select(item => item.FileType).ToList();
            var errorMessageBuilder = new StringBuilder();
            string detailedErrorMessage = string.Empty;
            if (inValidFileTypes.Any())
            {
                noErrors = false;
                foreach (string fileType in inValidFileTypes)
                {
                    errorMessageBuilder.AppendLine(fileType);
                }

                // The invalid file types are inserted one per line into the localized message.
                detailedErrorMessage = string.Format(CultureInfo.CurrentCulture, SystemsTextResources.InvalidFileTypesMessage, errorMessageBuilder.ToString());
            }

            // Per-row validation errors are appended after any file-type message, separated by a
            // new line.
            if (BookmarkPageListViewModel.BookmarkPagesList.Any(x => x.HasErrors))
            {
                noErrors = false;
                if (string.IsNullOrEmpty(detailedErrorMessage))
                {
                    detailedErrorMessage = SystemsTextResources.CheckValidationErrorsMessage;
                }
                else
                {
                    detailedErrorMessage = detailedErrorMessage + Environment.NewLine + SystemsTextResources.CheckValidationErrorsMessage;
                }
            }

            // Path errors reuse the generic validation text and add it only when no message exists
            // yet.
            if (this.GeneratedFilesPathViewModel != null && this.GeneratedFilesPathViewModel.HasErrors)
            {
                noErrors = false;
                if (string.IsNullOrEmpty(detailedErrorMessage))
                {
                    detailedErrorMessage = SystemsTextResources.CheckValidationErrorsMessage;
                }
            }

            // On any error the message is shown and the method returns false before a save command
            // is built.
            if (!noErrors)
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    this.Frame,
                        SystemsTextResources.SaveDocumentSettingsErrorMessage,
                            detailedErrorMessage,
                                string.Format(
                                    CultureInfo.CurrentCulture, 
                                    SystemsTextResources.SaveDocumentSettingsErrorTitle, 
                                    this.ParentViewModel.Identifier),
                                        this.ParentViewModel.IconResourceKey, 
                                        MessageBoxButton.OK, 
                                        MessageBoxImage.Error,
                                        MessageBoxResult.OK, 
                                        true);
                return noErrors;
            }

            // The three lists start empty; new and deleted rows replace them below and modified
            // rows are appended.
            DocumentSettingTransient documentSettings = new DocumentSettingTransient
            {
                SystemName = this.ParentViewModel.Model.Namespace,
                ModifiedBookmarkPageSettings = new List<BookmarkPageSettingTransient>(),
                NewBookmarkPageSettings = new List<BookmarkPageSettingTransient>(),
                DeletedBookmarkPageSettings = new List<string>()
            };

            if (BrandingResourceMapper.IsInstalledProductLite)
            {
                // The stored location joins machine name and export path with one space, for
                // example "HOST" and "C:\Out" give "HOST C:\Out".
                string machineName = this.GeneratedFilesPathViewModel.GetCurrentMachineName();

                pathSetting = new GeneratedFilesPathSettingTransient
                {
                    GeneratedFilesLocation = machineName + " " + this.GeneratedFilesPathViewModel.ExportLocation
                };
            }

            List<BookmarkPageSettingTransient> newBookmarkPageSettings = new List<BookmarkPageSettingTransient>();

            foreach (BookMarkPageViewModel newBookmarkPageSettingViewModel in this.BookmarkPageListViewModel.NewBookmarkPageSettings)
            {
                // New rows with file type and both commands all empty are skipped rather than
                // saved as blank entries.
                if (!string.IsNullOrEmpty(newBookmarkPageSettingViewModel.FileType) || !string.IsNullOrEmpty(newBookmarkPageSettingViewModel.BookMarkCommand) || !string.IsNullOrEmpty(newBookmarkPageSettingViewModel.PageCommand))
                {
                   newBookmarkPageSettings.Add(new BookmarkPageSettingTransient()
                   {
                       FileType = newBookmarkPageSettingViewModel.FileType,
                       BookmarkCommand = newBookmarkPageSettingViewModel.BookMarkCommand,
                       PageCommand = newBookmarkPageSettingViewModel.PageCommand
                   });
                }
            }

            documentSettings.NewBookmarkPageSettings = newBookmarkPageSettings;
            documentSettings.DeletedBookmarkPageSettings = BookmarkPageListViewModel.DeletedBookmarkPageSettings.ToList();

            // Only modified rows that have a Model are sent as modifications, because their
            // EntityKey is read from that model.
            var modifiedSettings = BookmarkPageListViewModel.BookmarkPagesList.Where((x) => x.IsModified && x.Model != null);

            foreach (BookMarkPageViewModel modifiedBookmarkPage in modifiedSettings)
            {
                documentSettings.ModifiedBookmarkPageSettings.Add(new BookmarkPageSettingTransient
                {
                    FileType = modifiedBookmarkPage.FileType,
                    BookmarkCommand = modifiedBookmarkPage.BookMarkCommand,
                    PageCommand = modifiedBookmarkPage.PageCommand,
                    EntityKey = ((BookmarkPageSetting)modifiedBookmarkPage.Model).Key
                });
            }

            // Example: with no bookmark changes and no path change, the dialog closes without a
            // command. With only a path change the type is PathSettings, with only bookmark
            // changes DocumentViewerSettings, and with both it keeps AllSettings. Outside Lite,
            // isPathSettingsChanged is always false.
            if (documentSettings.NewBookmarkPageSettings.Count == 0 && documentSettings.DeletedBookmarkPageSettings.Count == 0 && documentSettings.ModifiedBookmarkPageSettings.Count == 0)
            {
                if (!isPathSettingsChanged)
                {
                    this.Close = true;
                    return noErrors;
                }
                settingsType = SystemSettingsType.PathSettings;
            }

            else if (!isPathSettingsChanged)
            {
                settingsType = SystemSettingsType.DocumentViewerSettings;
            }
            var result = this.Frame.DomainObjectService.ExecuteCommand(new SaveSystemSettings()
            {
                DocumentSettings = documentSettings,
                PathSettingTransient = pathSetting,
                SettingsType = settingsType
            });
            // Modification tracking is cleared and Close is set only on success; on failure all
            // edits stay pending.
            if (result.Result.IsSuccess)
            {
                this.BookmarkPageListViewModel.ClearModificationsOnSave();

                if (this.GeneratedFilesPathViewModel != null)
                {
                    this.GeneratedFilesPathViewModel.IsModified = false;
                }
                this.Close = true;
            }
            else
            {
                // The server's failure reason becomes the detail text of the error message.
                string failureReason = result.Result.ReasonForFailure;

                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    this.Frame,
                        SystemsTextResources.SaveDocumentSettingsErrorMessage,
                            failureReason,
                            string.Format(
                                    CultureInfo.CurrentCulture, 
                                    SystemsTextResources.SaveDocumentSettingsErrorTitle, 
                                    this.ParentViewModel.Identifier),
                                        this.ParentViewModel.IconResourceKey, 
                                        MessageBoxButton.OK, 
                                        MessageBoxImage.Error,
                                        MessageBoxResult.OK, 
                                        true);
                noErrors = false;
            }

            return noErrors;
        }

        /// <summary>
        /// Setting Cancel keeps the dialog open whenever HandleDialogClose returns false.
        /// </summary>
        private void DialogClosing(CancellableRoutedEventArgs args)
        {
            if (!this.HandleDialogClose())
            {
                args.Cancel = true;
            }
        }

        /// <summary>
        /// Returns true when the dialog may close: nothing is pending, the user chose No, or the
        /// save succeeded.
        /// </summary>
        private bool HandleDialogClose()
        {
            bool result = false;
            IObservableCollection<BookMarkPageViewModel> bookmarkPagesList = this.BookmarkPageListViewModel.BookmarkPagesList;

            bool isRowModified = false;

            // Only modified rows with a non-null FileType count as pending edits.
            if (bookmarkPagesList.Where(item => item.IsModified).Any(x => x.FileType != null))
            {
                isRowModified = true;
            }

            bool isPathSettingsChanged = BrandingResourceMapper.IsInstalledProductLite && this.GeneratedFilesPathViewModel.CanSave();
            if (isRowModified || BookmarkPageListViewModel.NewBookmarkPageSettings.Count > 0 || BookmarkPageListViewModel.DeletedBookmarkPageSettings.Count > 0 || isPathSettingsChanged)
            {
                // The "{1}:{0}" format puts the system namespace before the settings label, for
                // example "Plant:" followed by the label text.
                MessageBoxResult messageBoxResult =
                        this.ShowMessageBlockingAll(
                            SystemsTextResources.SystemSettingsExitOnCancel,
                                string.Format(CultureInfo.CurrentCulture, "{1}:{0}", CommonResources.Resources.TextResources.LabelSystemSettings,
                                this.ParentViewModel.Model.Namespace),
                                    this.ParentViewModel.IconResourceKey,
                                    MessageBoxButton.YesNoCancel,
                                    MessageBoxImage.Warning,
                                    MessageBoxResult.Cancel,
                                    false);
                // Yes closes only if saving succeeds. No discards and closes. Cancel leaves result
                // false so the close is cancelled.
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    //// Save settings    
                    result = this.SaveDocumentSettingsResult();
                }
                else if (messageBoxResult == MessageBoxResult.No)
                {
                    result = true;
                }
            }
            else
            {
                // With nothing pending the dialog closes without asking.
                result = true;
            }

            return result;
        }

        #endregion

        #region IContextualHelpProvider Members

        /// <summary>
        /// Every help request is accepted, regardless of item or context.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Without a selected node, for example while the tree is still loading, the general
            // settings help is returned.
            if (this.selectedTreeItem != null && this.selectedTreeItem.Model is GeneratedFilesPathSetting)
            {
              return new HelpContext("SE.SystemPathSettings", false, string.Empty);
            }
            return new HelpContext("SE.SystemSettings", false, string.Empty);
        }

        #endregion
    }
}
