using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Folder picker for saving a template; it builds the template folder tree, preselects the
    /// current location and writes the choice back to the wizard page.
    /// </summary>
    public class SaveTemplateLocationViewModel : InteractiveViewModelBase, IContextualHelpProvider
    {
        #region Private Members
        /// <summary>
        /// Loading starts as true and becomes false only after the root query has returned and the
        /// tree is built.
        /// </summary>
        private bool isLoading = true;
        private bool isDisable = true;
        private string loadingInformation = string.Empty;
        private readonly Collections.ObservableCollection<SaveTemplateLocationNodeViewModel> rootCollection = new Collections.ObservableCollection<SaveTemplateLocationNodeViewModel>();
        private RelayCommand<object> saveLocationCommand;
        private bool isOkEnabled;

        /// <summary>
        /// Gets or sets the selected item
        /// </summary>
        private SaveTemplateLocationNodeViewModel SelectedItem { get; set; }

        /// <summary>
        /// Save Template window view model
        /// </summary>
        private TemplateWizardMainPageViewModel SaveViewModel { get; set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the Root collection of project and Templates folders
        /// </summary>
        public Collections.ObservableCollection<SaveTemplateLocationNodeViewModel> RootCollection
        {
            get
            {
                return rootCollection;
            }
        }

        /// <summary>
        /// Gets or sets LoadingInformation
        /// </summary>
        public string LoadingInformation
        {
            get
            {
                return loadingInformation;
            }

            set
            {
                if (loadingInformation == value)
                {
                    return;
                }

                loadingInformation = value;

                RaiseViewModelPropertyChanged("LoadingInformation");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether disable
        /// </summary>
        public bool IsDisable
        {
            get
            {
                return isDisable;
            }

            set
            {
                // Unlike the other setters, this one raises a notification even when the value has
                // not changed.
                isDisable = value;

                RaiseViewModelPropertyChanged("IsDisable");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether loading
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

        /// <summary>
        /// Gets or sets Save Location RelayCommand
        /// </summary>
        [RaisePropertyChanged]
        public RelayCommand<object> SaveLocationCommand
        {
            get
            {
                return saveLocationCommand;
            }

            private set
            {
                if (saveLocationCommand != value)
                {
                    saveLocationCommand = value;
                    RaiseViewModelPropertyChanged("SaveLocationCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedElementItem and validation done for 
        /// visibility of Import and Save Button
        /// </summary>
        public SaveTemplateLocationNodeViewModel SelectedElementItem
        {
            get
            {
                return SelectedItem;
            }

            set
            {
                if (value != SelectedItem)
                {
                    this.SelectedItem = value;
                    // OK can be pressed only while a folder is selected.
                    this.IsOkEnabled = this.SelectedItem != null;
                    RaiseViewModelPropertyChanged(() => SelectedElementItem);
                }
            }
        }

        /// <summary>
        /// Gets or sets the context.
        /// </summary>
        public Context.TemplatizationContext Context { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the OK action is enabled.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsOkEnabled
        {
            get
            {
                return isOkEnabled;
            }

            set
            {
                if (isOkEnabled != value)
                {
                    isOkEnabled = value;
                    RaiseViewModelPropertyChanged("IsOkEnabled");
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveTemplateLocationViewModel"/> class.
        /// </summary>
        /// <param name="sender">The sender object which contain the project structure.</param>
        /// <param name="parentViewModel">Parent View Model Object.</param>
        /// <param name="frame">The frame.</param>
        public SaveTemplateLocationViewModel(List<Group> sender, TemplateWizardMainPageViewModel parentViewModel, IViewFrame frame)
            : base(parentViewModel, frame)
        {
            // The parent page is kept, because the current location is read from it and the result
            // is written back to it.
            this.SaveViewModel = parentViewModel;
            IsLoading = true;
            LoadingInformation = "Loading...";
            this.Context = new Context.TemplatizationContext(this.Frame);

            //Initializing the RelayCommand
            SaveLocationCommand = new RelayCommand<object>(SaveLocationCommandHandler);

            //Returns all the templates
            this.Context.Query<Root>(new Templatization.Queries.GetRoot(), OnRoot, sender);
        }
        #endregion

        #region Methods
        /// <summary>
        /// It will load the project and template groups in the tree view
        /// </summary>
        /// <param name="root">It is used to get the project and template groups in the returned list</param>
        /// <param name="e">Additive parameter</param>
        private void OnRoot(Root root, params object[] e)
        {
            // Create a Root node
            SaveTemplateLocationNodeViewModel globalTemplatesRootNode = new SaveTemplateLocationNodeViewModel(root, this, this.Context.ViewFrame, "Global Templates") { IsExpanded = true };
            // A repeat of the initializer; the root is expanded either way.
            globalTemplatesRootNode.IsExpanded = true;
            // The root is added before its children, so RootCollection is never empty when
            // NavigateInTreeView runs.
            RootCollection.Add(globalTemplatesRootNode);

            // Add Folders to the root node
            AddFolderNodes(Frame, root, globalTemplatesRootNode);

            //Navigate the tree view to current folder.
            NavigateInTreeView();

            // Loading is cleared only after the tree has been filled and navigation queued.
            IsLoading = false;
        }

        /// <summary>
        /// Adds all the top-level folders to the root node.
        /// </summary>
        /// <param name="frame">The frame in which the browser UI will be rendered</param>
        /// <param name="folder">The folder object.</param>
        /// <param name="parentNode">The parent node view model to which the folders should be added.</param>
        private void AddFolderNodes(IViewFrame frame, Group folder, SaveTemplateLocationNodeViewModel parentNode)
        {
            // Add groups
            foreach (Group templateSubFolder in folder.Children.OfType<Group>().OrderBy(x => x.Identifier))
            {
                // Children are added in ascending identifier order, and the method recurses so the
                // whole group hierarchy is built at once.
                SaveTemplateLocationNodeViewModel groupNode = new SaveTemplateLocationNodeViewModel(templateSubFolder, this, frame, templateSubFolder.Identifier);
                parentNode.TemplateFolders.Add(groupNode);
                AddFolderNodes(frame, templateSubFolder, groupNode);
            }
        }

        /// <summary>
        /// Navigates the tree to current location.
        /// </summary>
        private void NavigateInTreeView()
        {
            // The path to preselect comes from the wizard page's current TemplateLocation.
            string path = SaveViewModel.TemplateLocation;

            //Expand the first node.
            if (this.RootCollection.First() != null)
            {
                this.RootCollection.First().IsExpanded = true;
            }

            //Get the first node.
            var nodeItem = RootCollection.First();
            if (nodeItem != null)
            {
                nodeItem.IsExpanded = true;

                // The root matches when its path equals the current location; otherwise the
                // subtree is searched, and if nothing matches nodeItem becomes null and nothing
                // ends up selected.
                nodeItem = nodeItem.Path.Equals(path) ? nodeItem : FindTreeNode(nodeItem, path);
            }

            // The selection is set at background priority, after the tree has been rendered. It is
            // cleared first so the setter sees a change even if the same node was selected before.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                // To reset the old IsSelect
                SelectedElementItem = null;

                // Set as Selected
                SelectedElementItem = nodeItem;
            });
        }

        /// <summary>
        /// Finds the tree node.
        /// </summary>
        /// <param name="nodeItem">The node item.</param>
        /// <param name="path">The path.</param>
        /// <returns>Tree node</returns>
        private static SaveTemplateLocationNodeViewModel FindTreeNode(SaveTemplateLocationNodeViewModel nodeItem, string path)
        {
            //Find in current level.
            var result = nodeItem.TemplateFolders.FirstOrDefault(item => item.Path.Equals(path));

            //If not found in the current level
            if (result == null)
            {
                //Use the sub trees where the current path resides.
                foreach (var node in nodeItem.TemplateFolders.Where(item => path.Contains(item.Path)))
                {
                    // Only children whose path is contained in the target path are searched, and
                    // the first match found ends the search. Each ancestor on the way is expanded
                    // so the result is visible.
                    var foundInSubTree = FindTreeNode(node, path);
                    if (foundInSubTree != null)
                    {
                        nodeItem.IsExpanded = true;
                        result = foundInSubTree;
                        break;
                    }
                }
            }
            else
            {
                nodeItem.IsExpanded = true;
                // A direct hit is marked selected here; a match found deeper is marked by the
                // recursive call that finds it.
                result.IsSelected = true;
            }

            return result;
        }

        /// <summary>
        /// Handles the Save Location Command.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SaveLocationCommandHandler(object parameter)
        {
            // A selected node whose model is not a Group, such as the root, leaves the target
            // folder and location unchanged.
            Group selectedFolder = SelectedElementItem.Model as Group;
            if (selectedFolder != null)
            {
                SaveViewModel.TargetFolder = selectedFolder;
                SaveViewModel.TemplateLocation = Helper.CalculatePath(selectedFolder);
            }

            // The browse dialog is closed with OK only if it exists; otherwise the values are just
            // stored.
            if (SaveViewModel.BrowseDailog != null)
            {
                SaveViewModel.BrowseDailog.Invoked(MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Implements the interface method to fetch the help context details.
        /// </summary>
        /// <param name="item">The item for which the help request is received.</param>
        /// <param name="invokeContext">The context containing the elements from which the help request is received.</param>
        /// <returns>HelpContext</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.TemplateSaveDialog", false);
        }

        /// <summary>
        /// Implements the interface method to evaluate if help request can be processed.
        /// </summary>
        /// <param name="item">The item for which the help request is received.</param>
        /// <param name="invokeContext">The context containing the elements from which the help request is received.</param>
        /// <returns>true if help can be shown from current item, false otherwise</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
        #endregion
    }
}
