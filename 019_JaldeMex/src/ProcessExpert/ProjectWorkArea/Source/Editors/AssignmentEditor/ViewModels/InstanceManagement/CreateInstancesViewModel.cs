/*
 * Backs a dialog for creating an instance from a template and assigning it to the parent
 * container. The constructor loads the application root and then, in that query's callback, the
 * templates. It builds a single SelectTemplateItemViewModel row from the versioned templates, with
 * an empty entry placed first. SelectionChangedCommand refreshes the proposed identifier for that
 * row. OkCommand creates one instance through the application manager extension and queues an
 * assign-and-generate command on the parent container. The appRoot field is set only in the root
 * query's callback, so both commands rely on it having completed first.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.ViewModels.InstanceManagement
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Shapes;

    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.Application.Queries;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Instantiation;
    using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
    using JaldeMex.ProcessExpert.Instantiation.Queries;
    using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
    using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Utils;
    using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Source.Transient;
    using JaldeMex.ProcessExpert.Project.Commands.InstanceHandler;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Utilities.MVVM;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.EditInstance;

    #endregion

    /// <summary>
    /// Also supplies a fixed contextual help key for the dialog. It reads and writes the parent
    /// assignment editor's last created folder and path, so the next dialog can start from the
    /// previous choice.
    /// </summary>
    public class CreateInstancesViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// The parent container.
        /// </summary>
        private BaseContainerViewModel parentContainer;

        /// <summary>
        /// The application root.
        /// </summary>
        private ApplicationRoot appRoot;

        /// <summary>
        /// Root has any folder.
        /// </summary>
        private bool rootHasAnyFolder;

        /// <summary>
        /// The collection of selected templates (Version as well as the instances to be created).
        /// </summary>
        private ObservableCollection<SelectTemplateItemViewModel> selectedTemplates;

        /// <summary>
        /// The ok command.
        /// </summary>
        private RelayCommand okcommand;

        /// <summary>
        /// Selection Change command 
        /// </summary>
        private RelayCommand selectionChangedCommand;

        /// <summary>
        /// The view frame.
        /// </summary>
        private IViewFrame frame;

        /// <summary>
        /// Determines whether identifier is valid
        /// </summary>
        private bool isIdentifierValid;

        /// <summary>
        /// The default folder.
        /// </summary>
        private Folder defaultFolder;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateInstancesViewModel"/> class.
        /// </summary>
        /// <param name="container">
        /// The container.
        /// </param>
        /// <param name="frame">
        /// The frame.
        /// </param>
        public CreateInstancesViewModel(BaseContainerViewModel container, IViewFrame frame)
        {
            IsLoading = true;
            LoadingInformation = "Loading...";
            parentContainer = container;
            this.frame = frame;
            // Starts empty and is replaced by the query result inside the nested callback.
            IList<Template> templates = new List<Template>();
            // Created before any query runs, so bindings and the OkCommand predicate see an empty
            // collection rather than null while loading.
            SelectedTemplates = new ObservableCollection<SelectTemplateItemViewModel>();

            // The templates query runs inside this callback because it needs the loaded root as
            // its Target.
            frame.DomainObjectService.ExecuteQuery(new GetApplicationRoot()).ProceedWith(
                res =>
                {
                    var rootResult = res as ResultObject<ApplicationRoot>;
                    // Any other result type returns before the templates query is issued.
                    if (rootResult == null)
                    {
                        return;
                    }

                    appRoot = rootResult.Result;
                    // Cached here and refreshed again in GetUniqueIdentifier.
                    rootHasAnyFolder = appRoot.Folders.Any();
                    // The default folder is created only when no root folder has the identifier
                    // "HierarchyNotDefined". CreateInstances later falls back to the folder with
                    // that identifier.
                    if (!appRoot.Folders.Any(x => x.Identifier.Equals("HierarchyNotDefined")))
                    {
                        // Takes the first registered extension implementing
                        // IApplicationManagerExtension. CreateInstances and GetUniqueIdentifier
                        // repeat the same lookup.
                        var managerExtn =
                            ClientContext.Instance.Host.AppExtension.GetExtensions(null).FirstOrDefault(ext => ext is IApplicationManagerExtension) as
                            IApplicationManagerExtension;
                        defaultFolder = managerExtn.CreateDefaultFolder(frame, appRoot);
                    }

                    var templatesQuery = frame.DomainObjectService.ExecuteQuery(new GetAllTemplates { Target = appRoot });
                    templatesQuery.ProceedWith(
                        queryRes =>
                        {
                            var templatesResult = queryRes as ResultObjectList<Template>;
                            if (templatesResult == null)
                            {
                                return;
                            }

                            templates = templatesResult.Result;
                            if (templates.Any())
                            {
                                var templateViewModels = new List<TemplateViewModel>();
                                foreach (Template template in templates)
                                {
                                    if (template.Version != null)
                                    {
                                        // Keeps a template only if Major, Minor or Build is above
                                        // zero. For example, 0.0.0 is skipped, while 0.0.1 and
                                        // 1.0.0 are kept.
                                        if (template.Version.Major > 0 || template.Version.Minor > 0 || template.Version.Build > 0)
                                        {
                                            templateViewModels.Add(new TemplateViewModel(template));
                                        }
                                    }
                                }

                                // The empty TemplateViewModel is inserted after filtering, so it
                                // is always the first entry, ahead of every real template.
                                templateViewModels.Insert(0, new TemplateViewModel());
                                // Only one row is ever added. GetUniqueIdentifier and
                                // CreateInstances both act on the first row.
                                SelectedTemplates.Add(new SelectTemplateItemViewModel(templateViewModels, frame, this));
                                IsLoading = false;
                            }
                        });
                    // Clears the loading flag when the templates query finishes, including the
                    // cases where the callback returned early or found no templates.
                    templatesQuery.PostInvocationCompleteHandleBusyStatus(() => IsLoading = false, true);
                });
        }

        #region Public Property

        /// <summary>
        /// Gets LastCreatedFolder
        /// </summary>
        public Folder LastCreatedFolder => (parentContainer.Frame.Content as AssignmentEditorViewModel).ParentViewModel.LastCreatedFolder;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public SelectTemplateItemViewModel SelectedItem { get; set; }

        /// <summary>
        /// Gets the collection of Selected Templates
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<SelectTemplateItemViewModel> SelectedTemplates
        {
            get
            {
                return selectedTemplates;
            }

            set
            {
                if (selectedTemplates != value)
                {
                    selectedTemplates = value;
                    RaiseViewModelPropertyChanged("SelectedTemplates");
                }
            }
        }

        /// <summary>
        /// Gets OkCommand
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                // Created once on first access. The command can run when any row has a selected
                // template whose name is neither blank nor the select-template message.
                // IsIdentifierValid must also be true; it is set from outside and applies to all
                // rows at once.
                return okcommand = okcommand
                                          ?? new RelayCommand(
                                                 CreateInstanceAndAutoGenerate, 
                                                 () =>
                                                 SelectedTemplates.Any(
                                                     item =>
                                                     item.SelectedTemplateItem != null && IsIdentifierValid
                                                     && (!string.IsNullOrWhiteSpace(item.SelectedTemplateItem.TemplateName)
                                                         && !item.SelectedTemplateItem.TemplateName.Equals(
                                                             ProjectTextResources.SelectTemplateMessage))));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether valid identifier is present or not
        /// </summary>
        public bool IsIdentifierValid
        {
            get
            {
                return isIdentifierValid;
            }

            set
            {
                // Unlike the other setters, this one raises the notification even when the value
                // is unchanged.
                isIdentifierValid = value;
                RaiseViewModelPropertyChanged("IsIdentifierValid");
            }
        }

        /// <summary>
        /// Gets SelectionChangedCommand
        /// </summary>
        public RelayCommand SelectionChangedCommand
        {
            get
            {
                // Created once on first access. Each selection change recomputes the proposed
                // identifier for the first row.
                return selectionChangedCommand = selectionChangedCommand
                                                         ?? new RelayCommand(this.GetUniqueIdentifier);
            }
        }

        /// <summary>
        /// Starts true so the dialog shows its busy state from construction onward.
        /// </summary>
        private bool isLoading = true;

        /// <summary>
        /// Gets or sets a value indicating whether is loading.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return isLoading;
            }

            set
            {
                isLoading = value;
                RaiseViewModelPropertyChanged("IsLoading");
            }
        }

        private string loadingInformation = string.Empty;

        /// <summary>
        /// Gets or sets Loading Information
        /// </summary>
        public string LoadingInformation
        {
            get
            {
                return loadingInformation;
            }

            set
            {
                // The equality check skips the notification when the text is unchanged.
                if (loadingInformation == value)
                {
                    return;
                }

                loadingInformation = value;
                RaiseViewModelPropertyChanged("LoadingInformation");
            }
        }

        #endregion

        /// <summary>
        /// Shows the create instances dialog.
        /// </summary>
        public void ShowCreateInstancesDialog()
        {
            var dialog = new CreateInstancesDialog();
            dialog.DataContext = this;
            // Prefixes the localized caption with the container's identifier, for example "C1: "
            // followed by the create-instance text.
            dialog.Title = parentContainer.Identifier + ": " + TextResources.CreateInstance;
            // Uses the container's icon resource as the dialog icon. If that resource is not a
            // Geometry, the `as` cast yields null Data and no icon is drawn.
            dialog.IconPath = new Path
                                  {
                                      Data = ExtensionMethods.GetNamedResource(parentContainer.Frame, parentContainer.IconResourceKey) as Geometry
                                  };
            ViewModelMessageServiceHelper.ShowDialogBlockingAll(parentContainer, dialog, false);
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="invokeContext">
        /// The invoke context.
        /// </param>
        /// <returns>
        /// The help context.
        /// </returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns the same help key regardless of the item or invoke context.
            return new HelpContext("PE.CreateInstancesPopup", false, string.Empty);
        }

        /// <summary>
        /// Determines whether the help request can be handled.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="invokeContext">
        /// The invoke context.
        /// </param>
        /// <returns>
        /// Always true.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        /// <summary>
        /// Create instances from Selected Templates
        /// </summary>
        private void CreateInstances()
        {
            // With no rows nothing happens, and the parent's last created folder and path are left
            // untouched.
            if (SelectedTemplates.Any())
            {
                #region Colletion of templates

                var templateIdentifier = string.Empty;
                var templateVersion = string.Empty;

                var templateInfo = new List<TemplateInfo>();

                // Uses the same template filter as the OkCommand predicate, without the identifier
                // check.
                foreach (SelectTemplateItemViewModel item in
                    SelectedTemplates.Where(
                        item =>
                        item.SelectedTemplateItem != null
                        && (!string.IsNullOrWhiteSpace(item.SelectedTemplateItem.TemplateName)
                            && !item.SelectedTemplateItem.TemplateName.Equals(
                                ProjectTextResources.SelectTemplateMessage))))
                {
                    // Each qualifying row contributes its identifier, version and requested count.
                    // Only the identifier and version of the first entry are passed on below.
                    templateInfo.Add(
                        new TemplateInfo
                            {
                                Identifier = item.SelectedTemplateItem.TemplateIdentifier,
                                Version = item.SelectedTemplateItem.TemplateVersion,
                                Count = item.InstanceCount
                            });
                }

                templateIdentifier = templateInfo.FirstOrDefault().Identifier;
                templateVersion = templateInfo.FirstOrDefault().Version;

                #endregion

                // SelectedItem is the first row, as assigned by GetUniqueIdentifier.
                Folder targetFolder = this.SelectedItem.TargetFolder;

                var editorViewModel = parentContainer.Frame.Content as AssignmentEditorViewModel;

                // Falls back to the "HierarchyNotDefined" root folder only when the row has no
                // target and the editor has no last created folder. If a last created folder
                // exists but the row has no target, null is passed on.
                if (this.SelectedItem != null && targetFolder == null
                    && editorViewModel.ParentViewModel.LastCreatedFolder == null)
                {
                    targetFolder = appRoot.Folders.FirstOrDefault(x => x.Identifier.Equals("HierarchyNotDefined"));
                }

                var managerExtn =
                            ClientContext.Instance.Host.AppExtension.GetExtensions(null).FirstOrDefault(ext => ext is IApplicationManagerExtension) as
                            IApplicationManagerExtension;
                
                // Creates one instance named by the row's InstanceIdentifier in the chosen folder.
                // A null result skips the assignment step.
                Instance instance = managerExtn.CreateInstance(
                        templateIdentifier,
                        templateVersion,
                        this.parentContainer.Frame,
                        this.SelectedItem.InstanceIdentifier,
                        targetFolder);

                if (instance != null)
                {
                    parentContainer.IsBusy = true;
                    // The command carries only the new instance's key, so exactly one instance is
                    // assigned and generated.
                    var assignInstanceAndGenerateCmd = this.parentContainer.Frame.DomainObjectService.ExecuteCommand(
                        new AssignInstanceAndGenerate { ParentContainer = this.parentContainer.Model as Container, InstancesKeyList = new List<long> { instance.Key } });
                    // Each feedback message from the command is forwarded to the shared helper for
                    // the container's frame.
                    assignInstanceAndGenerateCmd.Subscribe(feedback =>
                    {
                        ProjectWorkArea.Helper.SubscribeFeedback(this.parentContainer.Frame, feedback);
                    });
                    assignInstanceAndGenerateCmd.PostInvocationCompleteHandleBusyStatus(() => parentContainer.IsBusy = false);
                }

                // Runs even when no instance was created. It stores the row's own TargetFolder
                // rather than the fallback folder. A null target therefore stays null, and the
                // fallback applies again on the next run.
                editorViewModel.ParentViewModel.LastCreatedFolderPath = this.SelectedItem.InstanceLocation;
                editorViewModel.ParentViewModel.LastCreatedFolder = this.SelectedItem.TargetFolder;
            }
        }

        /// <summary>
        /// Gets the Unique Identifier
        /// </summary>
        private void GetUniqueIdentifier()
        {
            var managerExtn =
                ClientContext.Instance.Host.AppExtension.GetExtensions(null).FirstOrDefault(ext => ext is IApplicationManagerExtension) as
                IApplicationManagerExtension;
            // Always points SelectedItem at the first row, which is the only row this view model
            // creates.
            this.SelectedItem = this.SelectedTemplates.FirstOrDefault();

            if (this.SelectedItem != null)
            {
                var firstItem = this.SelectedTemplates.FirstOrDefault();
                if (firstItem.SelectedTemplateItem != null)
                {
                    // The placeholder message means no real template is chosen, so the identifier
                    // is cleared and its input is disabled. This also keeps OkCommand from
                    // running.
                    if (firstItem.SelectedTemplateItem.TemplateName.Equals(ProjectTextResources.SelectTemplateMessage))
                    {
                        this.SelectedItem.InstanceIdentifier = string.Empty;
                        this.SelectedItem.IsIdentifierEnabled = false;
                    }
                    else
                    {
                        // The extension supplies an identifier that is unique for the chosen
                        // template within the container's frame. The user may then edit it.
                        var uniqueIdentifier = managerExtn.GetUniqueInstanceIdentifier(
                            firstItem.SelectedTemplateItem.TemplateIdentifier,
                            parentContainer.Frame);

                        this.SelectedItem.InstanceIdentifier = uniqueIdentifier;
                        this.SelectedItem.IsIdentifierEnabled = true;
                    }

                    // The tooltip shows the full template name of the current choice.
                    firstItem.SelectedTemplateTooltip = firstItem.SelectedTemplateItem.TemplateName;

                    // Refreshes the cached folder flag, since folders may have been added after
                    // construction.
                    this.rootHasAnyFolder = appRoot.Folders.Any();
                }
                else
                {
                    // No template is selected, so the tooltip reports that no template was found
                    // and the identifier is cleared and disabled.
                    var firstItem2 = SelectedTemplates.FirstOrDefault();
                    firstItem2.SelectedTemplateTooltip = TextResources.TemplateNotFound;
                    this.SelectedItem.InstanceIdentifier = string.Empty;
                    this.SelectedItem.IsIdentifierEnabled = false;
                }
            }
        }

        /// <summary>
        /// Create instance and auto generate
        /// </summary>
        private void CreateInstanceAndAutoGenerate()
        {
            // This is the OkCommand action; all the work happens in CreateInstances.
            CreateInstances();
        }
    }
}
