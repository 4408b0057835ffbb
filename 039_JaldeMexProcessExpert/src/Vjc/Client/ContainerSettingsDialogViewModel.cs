/*
 * Backs a project settings dialog for a VjcProject. It builds a tree with one Settings root and
 * two children, for auto-assignment and page templates, and maps the selected node to a selection
 * enum that contextual help reads. Page styles are added by choosing a zip that must contain a
 * fixed set of page files, and each gets a unique identifier. When the dialog closes or is
 * cancelled, pending auto-assignment or page-style changes raise a Yes/No/Cancel prompt. Yes runs
 * auto-assignment and builds a SavePageStyles command; when there are new styles, it first zips
 * their source files and uploads the zip on a background worker. The Close and CloseDialog flags
 * are shared by the closing handlers, and both are reset to false whenever closing is stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Ionic.Zip;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.ClientEssentials.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class ContainerSettingsDialogViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        private readonly IViewFrame frame;
        /// <summary>
        /// Entry names that every chosen page-template zip must contain. ValidateZipFile compares
        /// them with plain string equality, so an entry with different letter case, or one stored
        /// inside a folder of the archive, counts as missing.
        /// </summary>
        private readonly IList<string> FilesToValidate = new List<string>
        {
            "Page.ctF",
            "Page.ctg",
            "pgadv.DBF",
            "pgbutton.DBF",
            "pgdynobj.DBF",
            "pgkey.DBF",
            "pgtouch.DBF"
        };

        /// <summary>
        /// Set with an `as` cast, so it is null when the model is not a VjcProject. It becomes the
        /// Target of the save command.
        /// </summary>
        private VjcProject vjcProject;
        private VjcProjectSettingsSelectionEnum projectSettingsSelectionEnumType;
        private ProjectSettingsViewModel selectedTreeItem;
        private RelayCommand browsePageTemplatesCommand;
        private RelayCommand<SelectionChangedEventArgs> autoAssignFacetSelectionChangeCommand;
        private RelayCommand<CancellableRoutedEventArgs> closingCommand;
        private bool close;
        private IObservableCollection<InteractiveViewModelBase> treeItems;

        /// <summary>
        /// Raises a change only when the value differs. GetHelpContext reads it to choose the help
        /// topic.
        /// </summary>
        [RaisePropertyChanged]
        public VjcProjectSettingsSelectionEnum ProjectSettingsSelectionEnumType
        {
            get
            {
                return projectSettingsSelectionEnumType;
            }

            set
            {
                if (projectSettingsSelectionEnumType != value)
                {
                    projectSettingsSelectionEnumType = value;
                    RaiseViewModelPropertyChanged(nameof(ProjectSettingsSelectionEnumType));
                }
            }
        }

        public ProjectSettingsViewModel SelectedTreeItem
        {
            get
            {
                return selectedTreeItem;
            }

            // The identifier of the new node is compared with the three resource texts. When none
            // matches, including when the node is null, the enum keeps its previous value. For
            // example, selecting the node whose Identifier is PageTemplatesSettings sets
            // PageTemplateSelection.
            set
            {
                if (value != selectedTreeItem)
                {
                    selectedTreeItem = value;
                    string identifier = selectedTreeItem?.Identifier;
                    if (selectedTreeItem != null && string.Equals(VjcTextResources.Settings, identifier))
                    {
                        this.ProjectSettingsSelectionEnumType = VjcProjectSettingsSelectionEnum.Settings;
                    }
                    else if (selectedTreeItem != null
                             && string.Equals(ProjectWorkArea.Resources.ProjectTextResources.Assignment, identifier))
                    {
                        this.ProjectSettingsSelectionEnumType = VjcProjectSettingsSelectionEnum.AutoAssignment;
                    }
                    else if (selectedTreeItem != null
                             && string.Equals(VjcTextResources.PageTemplatesSettings, identifier))
                    {
                        this.ProjectSettingsSelectionEnumType = VjcProjectSettingsSelectionEnum.PageTemplateSelection;
                    }

                    RaiseViewModelPropertyChanged(() => this.SelectedTreeItem);
                }
            }
        }

        /// <summary>
        /// A new two-item list is built on every read, giving the true and false choices.
        /// </summary>
        public List<bool> AutoAssignFlags => new List<bool> { true, false };

        public ProjectViewModel PSProjectViewModel { get; set; }

        public VjcPageStyleSettingsViewModel PageStyleSettingsViewModel { get; set; }

        /// <summary>
        /// Created on first read and bound to the PSProjectViewModel instance held at that moment,
        /// so PSProjectViewModel must already be assigned. Assigning it again later does not rebind
        /// the command.
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> AutoAssignFacetSelectionChangeCommand =>
            this.autoAssignFacetSelectionChangeCommand = this.autoAssignFacetSelectionChangeCommand ??
                                                         new RelayCommand<SelectionChangedEventArgs>(
                                                             PSProjectViewModel.AutoAssignFacetSelectionChanged);

        /// <summary>
        /// Created once on first read; it runs the add-page-style flow in BrowsePageCommandAction.
        /// </summary>
        public ICommand AddNewPageStyleCommand =>
            this.browsePageTemplatesCommand ?? (this.browsePageTemplatesCommand =
                                                   new RelayCommand(this.BrowsePageCommandAction));

        /// <summary>
        /// Created once on first read; it passes the view's cancellable closing arguments to
        /// DialogClosing.
        /// </summary>
        public ICommand DialogClosingCommand =>
            this.closingCommand ?? (this.closingCommand =
                                       new RelayCommand<CancellableRoutedEventArgs>(this.DialogClosing));

        /// <summary>
        /// Set to true only by CloseSettingsDialog. DialogClosing uses it to decide whether the
        /// save check must run.
        /// </summary>
        public bool CloseDialog { get; set; }

        /// <summary>
        /// Set to true once the dialog may close: after saving, after No, or when nothing changed.
        /// It is set back to false whenever closing is stopped.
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
                    close = value;
                    RaiseViewModelPropertyChanged(nameof(Close));
                }
            }
        }

        public RelayCommand<RoutedEventArgs> CloseSettingsDialogCommand { get; set; }

        public RelayCommand<RoutedEventArgs> CancelCloseSettingsDialogCommand { get; set; }

        /// <summary>
        /// The same model object is passed to all three tree nodes and to the page style settings
        /// view model, and is also kept as vjcProject. The tree is one Settings root with the
        /// Assignment child first and the PageTemplatesSettings child second.
        /// </summary>
        public ContainerSettingsDialogViewModel(object model, IViewFrame frame) : base(frame)
        {
            this.frame = frame;
            this.vjcProject = model as VjcProject;

            this.CloseSettingsDialogCommand = new RelayCommand<RoutedEventArgs>(this.CloseSettingsDialog);
            this.CancelCloseSettingsDialogCommand = new RelayCommand<RoutedEventArgs>(this.CancelCloseSettingsDialog);
            this.TreeItems = new ObservableCollection<InteractiveViewModelBase>();
            var parentNode = new ProjectSettingsViewModel(model, this.frame)
            {
                Identifier = VjcTextResources.Settings,
                IsExpanded = true
            };
            this.TreeItems.Add(parentNode);

            var projectSettingsViewModelChild1 = new ProjectSettingsViewModel(model, this.frame)
            {
                Identifier = ProjectWorkArea.Resources.ProjectTextResources.Assignment
            };
            parentNode.ChildTreeItems.Add(projectSettingsViewModelChild1);

            var projectSettingsViewModelChild2 = new ProjectSettingsViewModel(model, this.frame)
            {
                Identifier = VjcTextResources.PageTemplatesSettings
            };
            parentNode.ChildTreeItems.Add(projectSettingsViewModelChild2);

            this.PageStyleSettingsViewModel = new VjcPageStyleSettingsViewModel(frame, model);
            // The first child is the Assignment node. Selecting it is queued on the dispatcher at
            // background priority, so it runs after the constructor returns. Until then
            // SelectedTreeItem is null and the selection enum keeps its default.
            if (parentNode.ChildTreeItems.Any())
            {
                DispatchHelper.DispatcherQueueBackground(
                    () => { this.SelectedTreeItem = (ProjectSettingsViewModel)parentNode.ChildTreeItems[0]; });
            }
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly",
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
                if (this.treeItems != value)
                {
                    this.treeItems = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.TreeItems));
                }
            }
        }

        /// <summary>
        /// The user confirms a warning and then picks one zip file, which is validated. The page
        /// style created from it is marked Created. Choosing Cancel at the warning or in the file
        /// dialog does nothing, and a validation failure shows an error and adds nothing.
        /// </summary>
        private void BrowsePageCommandAction()
        {
            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                    this.Frame,
                    VjcTextResources.PageTemplateWarningMessage,
                    VjcTextResources.PageTemplates,
                    (UIElement)FrameViewRegistrationService.GetResource(this.Frame.FrameId, "IxProject"),
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Exclamation) == MessageBoxResult.OK)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Title = VjcTextResources.BrowsePageStyle,
                    Multiselect = false,
                    Filter = "Zip Files|*.zip"
                };
                if (openFileDialog.ShowDialog() == true)
                {
                    // The result is null or empty when the zip is valid. Otherwise it is the zip
                    // library's error text or the name of the first missing entry, and the message
                    // shown appends the ErrorOnFileMissingInZIP text to it.
                    string isZipValidErrorMessage = this.ValidateZipFile(openFileDialog.FileName);
                    if (!string.IsNullOrEmpty(isZipValidErrorMessage))
                    {
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                            this.Frame,
                            $"{isZipValidErrorMessage} {VjcTextResources.ErrorOnFileMissingInZIP}",
                            VjcTextResources.InvalidZipFileError,
                            (UIElement)FrameViewRegistrationService.GetResource(this.Frame.FrameId, "IxProject"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Hand);
                        return;
                    }

                    // The file name without its extension is made unique among the current
                    // identifiers, ignoring case. For example, "Styles.zip" with an existing
                    // "styles" gives "Styles_1".
                    string pageStyleIdentifier = GenerateIdentifier(
                        Path.GetFileNameWithoutExtension(openFileDialog.FileName),
                        this.PageStyleSettingsViewModel.PageStyles.Select(x => x.Identifier).ToList());

                    // Add the Page Style to the Grid
                    PageStyleViewModel pageStyleViewModel =
                        this.PageStyleSettingsViewModel.CreatePageStyleViewModel(
                            null,
                            frame,
                            pageStyleIdentifier,
                            false,
                            string.Empty,
                            true,
                            SettingState.Created);
                    // The full path is kept so the save flow can add the original file to the
                    // upload zip. Only the file name goes into the save command.
                    pageStyleViewModel.FilePath = openFileDialog.FileName;
                    // The Created state is what puts this style into CreatedPageStyleSettings
                    // during save when its Model is not a PageStyleSettingTransient.
                    pageStyleViewModel.PageStyleState = SettingState.Created;
                }
            }
        }

        /// <summary>
        /// Only a ZipException from opening the file is turned into a message; any other exception
        /// propagates to the caller. The check stops at the first missing name in FilesToValidate
        /// order. For example, a zip lacking both pgkey.DBF and pgtouch.DBF reports "pgkey.DBF".
        /// </summary>
        private string ValidateZipFile(string zipPath)
        {
            string errorMessage = null;
            ZipFile zip;
            try
            {
                zip = new ZipFile(zipPath);
            }
            catch (ZipException exp)
            {
                return exp.Message;
            }

            foreach (string file in this.FilesToValidate)
            {
                if (zip.Entries.FirstOrDefault(e => e.FileName == file) == null)
                {
                    errorMessage = file;
                    break;
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Returns etymon itself when it is not blank and not already in inputList, ignoring case.
        /// Otherwise it appends "_" and a counter starting at 1 until the result is unused. For
        /// example, "Page" with {"page", "Page_1"} gives "Page_2", and a blank etymon gives "_1".
        /// The loop ends because inputList is finite.
        /// </summary>
        private static string GenerateIdentifier(string etymon, List<string> inputList)
        {
            string identifier = string.Empty;
            if (!string.IsNullOrWhiteSpace(etymon)
                && !inputList.Contains(etymon, StringComparer.OrdinalIgnoreCase))
            {
                identifier = etymon;
            }

            if (string.IsNullOrWhiteSpace(identifier))
            {
                int counterValue = 1;

                while (true)
                {
                    string generatedIdentifier =
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "{0}{1}{2}",
                            etymon,
                            '_',
                            counterValue);

                    if (!inputList.Contains(generatedIdentifier, StringComparer.OrdinalIgnoreCase))
                    {
                        identifier = generatedIdentifier;
                        break;
                    }

                    counterValue = counterValue + 1;
                }
            }

            return identifier;
        }

        /// <summary>
        /// Sets both flags. When the view's closing event follows, DialogClosing sees CloseDialog
        /// as true and runs the change check.
        /// </summary>
        private void CloseSettingsDialog(RoutedEventArgs obj)
        {
            this.CloseDialog = true;
            this.Close = true;
        }

        /// <summary>
        /// Skips the check only when Close is true and CloseDialog is false. That is the state left
        /// after CancelCloseSettingsDialog, called directly by the cancel command, has already let
        /// the dialog close. Every other closing attempt runs the check and may be cancelled.
        /// </summary>
        private void DialogClosing(CancellableRoutedEventArgs args)
        {
            if (!this.Close || this.CloseDialog)
            {
                this.CancelCloseSettingsDialog(args);
            }
        }

        private void CancelCloseSettingsDialog(RoutedEventArgs args)
        {
            // Changes are pending when auto-assignment was modified, when any page style has a
            // state other than None, or when any page styles were removed from the list. With no
            // changes, the modified flag is cleared and the dialog closes without a prompt.
            if (PSProjectViewModel.IsAutoAssignModified
                || (this.PageStyleSettingsViewModel != null &&
                    this.PageStyleSettingsViewModel.PageStyles.Any(x => x.PageStyleState != SettingState.None))
                || (this.PageStyleSettingsViewModel.DeletedPageStyles != null &&
                    this.PageStyleSettingsViewModel.DeletedPageStyles.Any()))
            {
                MessageBoxResult messageBoxResult = this.GetUserConfirmationResult();
                // Cancel is also the prompt's default result. It stops the closing event and
                // clears both flags, so the dialog stays open with all edits.
                if (messageBoxResult == MessageBoxResult.Cancel)
                {
                    if (args is CancellableRoutedEventArgs cancellableRoutedEventArgs)
                    {
                        cancellableRoutedEventArgs.Cancel = true;
                    }

                    this.Close = false;
                    this.CloseDialog = false;
                }
                else if (messageBoxResult == MessageBoxResult.No)
                {
                    // No discards the edits by clearing the modified flag and closing. No
                    // page-style command is sent.
                    PSProjectViewModel.IsAutoAssignModified = false;
                    Close = true;
                }
                else
                {
                    // Any other result, which is Yes for this prompt, runs auto-assignment first.
                    // Auto-assignment is therefore already applied even if a page-style error or a
                    // zip failure later keeps the dialog open.
                    PSProjectViewModel.ExecuteAutoAssignCommand();
                    PSProjectViewModel.IsAutoAssignModified = false;

                    // First validate the identifier and didplay message box if wrong. Validation is only performed at save
                    if (this.PageStyleSettingsViewModel != null)
                    {
                        // Only the first page style with errors is reported, showing its first
                        // Identifier error. Nothing is saved and the dialog stays open.
                        PageStyleViewModel pageStyle =
                            this.PageStyleSettingsViewModel.PageStyles.FirstOrDefault(x => x.HasErrors);
                        if (pageStyle != null)
                        {
                            string firstOrDefault = pageStyle.GetErrors("Identifier").Cast<string>().FirstOrDefault();
                            this.ShowError(
                                string.Format(
                                    CultureInfo.CurrentUICulture,
                                    VjcTextResources.ErrorInIdentifier,
                                    pageStyle.Identifier,
                                    firstOrDefault),
                                args);
                        }
                        else
                        {
                            // The command starts with three empty lists and is filled from the
                            // grid and from the deleted list.
                            SavePageStyles savePageStylesCommand = new SavePageStyles
                            {
                                Target = this.vjcProject,
                                CreatedPageStyleSettings = new List<PageStyleSettingTransient>(),
                                ModifiedPageStyleSettings = new List<PageStyleSettingTransient>(),
                                DeletedPageStyles = new List<PageStyleSettingTransient>()
                            };
                            foreach (PageStyleViewModel navigationModelTreeItem in this.PageStyleSettingsViewModel
                                         .PageStyles)
                            {
                                // A style whose Model is a PageStyleSettingTransient already
                                // exists in the project, so its key is carried over. Modified
                                // copies the identifier, key, default flag and description;
                                // Deleted copies only the identifier and key. Any other state of
                                // an existing style adds nothing.
                                if (navigationModelTreeItem.Model is PageStyleSettingTransient pageStyleSettingTransient)
                                {
                                    if (navigationModelTreeItem.PageStyleState == SettingState.Modified)
                                    {
                                        savePageStylesCommand.ModifiedPageStyleSettings.Add(
                                            new PageStyleSettingTransient
                                            {
                                                PageStyleIdentifier = navigationModelTreeItem.Identifier,
                                                PageStyleKey = pageStyleSettingTransient.PageStyleKey,
                                                IsDefault = navigationModelTreeItem.IsDefault,
                                                Description = navigationModelTreeItem.Description
                                            });
                                    }
                                    else if (navigationModelTreeItem.PageStyleState == SettingState.Deleted)
                                    {
                                        savePageStylesCommand.DeletedPageStyles.Add(new PageStyleSettingTransient
                                        {
                                            PageStyleIdentifier = navigationModelTreeItem.Identifier,
                                            PageStyleKey = pageStyleSettingTransient.PageStyleKey
                                        });
                                    }
                                }
                                else if (navigationModelTreeItem.PageStyleState == SettingState.Created
                                         || navigationModelTreeItem.PageStyleState == SettingState.Modified)
                                {
                                    savePageStylesCommand.CreatedPageStyleSettings.Add(
                                        new PageStyleSettingTransient
                                        {
                                            PageStyleIdentifier = navigationModelTreeItem.Identifier,
                                            IsDefault = navigationModelTreeItem.IsDefault,
                                            Description = navigationModelTreeItem.Description,
                                            PageFileName = Path.GetFileName(navigationModelTreeItem.FilePath)
                                        });
                                }
                            }

                            // Styles removed from the grid are added to the deleted list by
                            // identifier and the key of their transient model.
                            foreach (PageStyleViewModel navigationModelTreeItem in this.PageStyleSettingsViewModel
                                         .DeletedPageStyles)
                            {
                                savePageStylesCommand.DeletedPageStyles.Add(new PageStyleSettingTransient
                                {
                                    PageStyleIdentifier = navigationModelTreeItem.Identifier,
                                    PageStyleKey =
                                        (navigationModelTreeItem.Model as PageStyleSettingTransient).PageStyleKey
                                });
                            }

                            // The prompt can appear while no list gets an entry, for example when
                            // an existing style is only marked Created. In that case the dialog
                            // simply closes.
                            if (savePageStylesCommand.CreatedPageStyleSettings.Any()
                                || savePageStylesCommand.ModifiedPageStyleSettings.Any()
                                || savePageStylesCommand.DeletedPageStyles.Any())
                            {
                                // Zip all new files and add them to the command
                                if (savePageStylesCommand.CreatedPageStyleSettings.Any())
                                {
                                    string pageStylesZipFilePath = string.Empty;
                                    try
                                    {
                                        // Each new style's file is added under an archive folder
                                        // named after its identifier. The style is found again by
                                        // exact, case-sensitive identifier match, and styles that
                                        // cannot be found are left out.
                                        using (ZipFile zip = new ZipFile())
                                        {
                                            foreach (PageStyleSettingTransient createdPageStyle in
                                                     savePageStylesCommand.CreatedPageStyleSettings)
                                            {
                                                var addedPageStyle =
                                                    this.PageStyleSettingsViewModel.PageStyles.FirstOrDefault(
                                                        x => x.Identifier.Equals(
                                                            createdPageStyle.PageStyleIdentifier));
                                                if (addedPageStyle != null)
                                                {
                                                    zip.AddFile(addedPageStyle.FilePath, addedPageStyle.Identifier);
                                                }
                                            }

                                            // The name joins the machine name and the local time
                                            // to the second, and the file is saved in the
                                            // temporary folder.
                                            string pageStylesZipFileName = Environment.MachineName +
                                                                           "_NewPageStylesFiles_" +
                                                                           $"{DateTime.Now:yyyy-MM-dd_HH-mm-ss}" +
                                                                           ".7z";
                                            pageStylesZipFilePath = Path.Combine(
                                                Folders.Temporary,
                                                pageStylesZipFileName);
                                            zip.Save(pageStylesZipFilePath);
                                        }
                                    }
                                    catch (Exception exp)
                                    {
                                        this.ShowError(
                                            string.Format(
                                                CultureInfo.CurrentUICulture,
                                                VjcTextResources.ErrorAccessingFile,
                                                exp.Message),
                                            args);
                                        return;
                                    }

                                    if (!string.IsNullOrWhiteSpace(pageStylesZipFilePath))
                                    {
                                        // The completion handler is registered before the worker
                                        // starts. It deletes the local temporary zip, stores the
                                        // worker's result text as the zipped-files path, and only
                                        // then sends the save command.
                                        BackgroundWorker worker = FilesHelper.PutFileOnServerTemp(
                                            pageStylesZipFilePath,
                                            Path.GetExtension(pageStylesZipFilePath));
                                        worker.RunWorkerCompletedSafe((sender, arguments) =>
                                        {
                                            //     Delete the temporary file
                                            if (File.Exists(pageStylesZipFilePath))
                                            {
                                                File.Delete(pageStylesZipFilePath);
                                            }

                                            savePageStylesCommand.PageStylesZippedPath =
                                                arguments.Result.ToString();
                                            this.ExecuteSavePageSettingsCommand(savePageStylesCommand);
                                        });
                                        worker.RunWorkerAsync();
                                    }
                                }
                                else
                                {
                                    // With no new styles there is nothing to upload, so the
                                    // command is sent at once.
                                    this.ExecuteSavePageSettingsCommand(savePageStylesCommand);
                                }
                            }
                            else
                            {
                                Close = true;
                            }
                        }
                    }
                }
            }
            else
            {
                PSProjectViewModel.IsAutoAssignModified = false;
                Close = true;
            }
        }

        /// <summary>
        /// Shows a blocking error. If the arguments come from a closing event, it cancels that
        /// event, then clears both flags so the dialog stays open and another close attempt runs
        /// the check again.
        /// </summary>
        private void ShowError(string errorMsg, RoutedEventArgs args)
        {
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.Frame,
                errorMsg,
                VjcTextResources.ErrorSavingPageStyleSettings,
                (UIElement)FrameViewRegistrationService.GetResource(this.Frame.FrameId, "IxProject"),
                MessageBoxButton.OK,
                MessageBoxImage.Hand,
                MessageBoxResult.OK);
            if (args is CancellableRoutedEventArgs cancellableRoutedEventArgs)
            {
                cancellableRoutedEventArgs.Cancel = true;
            }

            this.Close = false;
            this.CloseDialog = false;
        }

        /// <summary>
        /// Close is set only in the continuation after the domain command has been executed, so the
        /// dialog stays open until then.
        /// </summary>
        private void ExecuteSavePageSettingsCommand(SavePageStyles savePageStylesCommand)
        {
            //    Save the added page, modified and deleted page styles
            this.Frame.DomainObjectService.ExecuteCommand(savePageStylesCommand).ProceedWith(() =>
            {
                // Close the Settings dialog window
                this.Close = true;
            });
        }

        private MessageBoxResult GetUserConfirmationResult()
        {
            // The title combines the project's tree identifier and the Settings text.
            // PSProjectViewModel must be castable to ProjectTreeItemViewModel.
            string userConfirmationTitle =
                $"{((ProjectTreeItemViewModel)PSProjectViewModel).Identifier}: {VjcTextResources.Settings}";

            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.Frame,
                VjcTextResources.SaveConfirmationMessage,
                userConfirmationTitle,
                (UIElement)FrameViewRegistrationService.GetResource(this.Frame.FrameId, "IxProject"),
                MessageBoxButton.YesNoCancel,
                MessageBoxImage.Question,
                MessageBoxResult.Cancel);
        }

        /// <summary>
        /// Auto-assignment and page-template selections get their own help topics. The Settings
        /// selection, or the enum's default before any selection, returns null.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            HelpContext helpContext = null;
            if (this.ProjectSettingsSelectionEnumType == VjcProjectSettingsSelectionEnum.AutoAssignment)
            {
                helpContext = new HelpContext("AE.Assignment", false, string.Empty);
            }
            else if (this.ProjectSettingsSelectionEnumType == VjcProjectSettingsSelectionEnum.PageTemplateSelection)
            {
                helpContext =
                    new HelpContext("AE.PageTemplate", false, string.Empty);
            }

            return helpContext;
        }

        /// <summary>
        /// Returns true for every request, so this dialog always claims contextual help.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
