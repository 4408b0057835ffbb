using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Collections.Generic;
using System.Linq;
using ExpressionExtensions = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ExpressionExtensions;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.ViewModels.InstanceManagement
{
	/// <summary>
	/// This class represents the view model of save template location dialog.
	/// </summary>
	public class SaveTemplateLocationViewModel : InteractiveViewModelBase, IContextualHelpProvider
	{
		#region Fields
        private RelayCommand<object> saveLocationCommand;
        private bool isLoading = true;
        private bool isDisable = true;
        private string loadingInformation = string.Empty;
        private readonly ObservableCollection<SaveInstanceLocationNodeViewModel> rootCollection = new ObservableCollection<SaveInstanceLocationNodeViewModel>();
        private SaveInstanceLocationNodeViewModel SelectedItem { get; set; }
        private bool isOkEnabled;

        /// <summary>
        /// Gets or sets the save view model.
        /// </summary>
        public SelectTemplateItemViewModel SaveViewModel { get; set; }

        /// <summary>
        /// gets RootCollection
        /// </summary>
        public ObservableCollection<SaveInstanceLocationNodeViewModel> RootCollection
        {
            get { return rootCollection; }
        }

        /// <summary>
        /// Gets and sets the Save Location View Model loading information.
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
                RaiseViewModelPropertyChanged(ExpressionExtensions.GetPropertyName(() => LoadingInformation));
            }
        }

        /// <summary>
        /// Gets and sets the IsDisable value.
        /// </summary>
        public bool IsDisable
        {
            get
            {
                return isDisable;
            }
            set
            {
                isDisable = value;
                RaiseViewModelPropertyChanged(ExpressionExtensions.GetPropertyName(() => IsDisable));
            }
        }

        /// <summary>
        /// Gets and sets whether the Save Location View Model is loading.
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
                RaiseViewModelPropertyChanged(ExpressionExtensions.GetPropertyName(() => IsLoading));
            }
        }

        /// <summary>
        /// Gets or sets the save location command.
        /// </summary>
        /// <value>
        /// The save location command.
        /// </value>
        [RaisePropertyChanged]
        public RelayCommand<object> SaveLocationCommand
        {
            get { return saveLocationCommand; }
            private set
            {
                if (saveLocationCommand != value)
                {
                    saveLocationCommand = value;
                    RaiseViewModelPropertyChanged(() => SaveLocationCommand);
                }
            }
        }

        /// <summary>
        /// Gets and sets the selected tree view model object.
        /// </summary>
        public SaveInstanceLocationNodeViewModel SelectedElementItem
        {
            get
            {
                return SelectedItem;
            }
            set
            {
                if (value == SelectedItem)
                {
                    return;
                }
                SelectedItem = value;
                // OK is enabled only while some node is selected.
                IsOkEnabled = SelectedItem != null;
                RaiseViewModelPropertyChanged(() => SelectedElementItem);
            }
        }

        /// <summary>
        /// Gets and Sets the IsOkEnabled
        /// </summary>
        [RaisePropertyChanged]
        public bool IsOkEnabled
        {
            get { return isOkEnabled; }
            set
            {
                if (isOkEnabled != value)
                {
                    isOkEnabled = value;
                    RaiseViewModelPropertyChanged(() => IsOkEnabled);

                }
            }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveTemplateLocationViewModel"/> class.
        /// </summary>
        /// <param name="sender">parent folders of current selected tree node</param>
        /// <param name="parentViewModel">view model that is the 1st parent of current view model</param>
        /// <param name="frame">view frame that contains this view model</param>
        public SaveTemplateLocationViewModel(List<ApplicationFolder> sender, SelectTemplateItemViewModel parentViewModel, IViewFrame frame) : base(parentViewModel, frame)
        {
            SaveViewModel = parentViewModel;
            IsLoading = true;
            LoadingInformation = "Loading...";
            SaveLocationCommand = new RelayCommand<object>(SaveLocationCommandHandler);

            // The tree is built only when the root query completes; until then IsLoading stays
            // true. A result that is not a ResultObject<ApplicationRoot> leaves the dialog loading
            // with an empty tree.
            frame.DomainObjectService.ExecuteQuery(new GetApplicationRoot())
                .ProceedWith((res) =>
                {
                    var resultObj = res as ResultObject<ApplicationRoot>;
                    if (resultObj != null)
                    {
                        ApplicationRoot root = resultObj.Result;
                        OnRoot(root);
                    }
                });
        }

        #endregion Constructor

		#region Methods

        /// <summary>
        /// It loads the folders when model is loaded
        /// </summary>
        /// <param name="root"></param>
        /// <param name="e"></param>
        private void OnRoot(ApplicationRoot root, params object[] e)
        {
            // Builds the whole folder tree under the root first, and only then tries to find and
            // select the last used location in it.
            var item = new SaveInstanceLocationNodeViewModel(root, this, Frame,root.Identifier) { IsExpanded = true };
            item.IsExpanded = true;
            RootCollection.Add(item);
            AddFolderNodes(Frame, root, item);
            NavigateInTreeView();
            IsLoading = false;
        }

        /// <summary>
        /// Recursively add nested nodes to folder nodes
        /// </summary>
        /// <param name="frame"></param>
        /// <param name="folder"></param>
        /// <param name="parentNode"></param>
        void AddFolderNodes(IViewFrame frame, ApplicationFolder folder, SaveInstanceLocationNodeViewModel parentNode)
        {
            foreach (Folder subFolder in folder.Folders)
            {
                var model = new SaveInstanceLocationNodeViewModel(subFolder, this, frame,subFolder.Identifier);
                parentNode.TemplateFolders.Add(model);
                // The cast assumes every subfolder is an ApplicationFolder; a different Folder
                // type would throw here.
                AddFolderNodes(frame, (ApplicationFolder)subFolder, model);  
            }
        }

        /// <summary>
        /// Expand the tree view to match the selected instance location
        /// </summary>
        private void NavigateInTreeView()
        {
            string path = SaveViewModel.InstanceLocation;

            // get root of tree
            if (RootCollection.First() != null)
            {
                RootCollection.First().IsExpanded = true;
            }

            var nodeItem = RootCollection.First();
            if (nodeItem!= null)
            {
                nodeItem.IsExpanded = true;
                // First match with root, otherwise match from child nodes
                nodeItem = nodeItem.Path.Equals(path) == true ? nodeItem : FindTreeNode(nodeItem, path);
            }

          // select node in UI
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                // Clearing first makes the next assignment a real change even when the same node
                // was already selected, so the equality guard in the setter lets it through and
                // the view sees two notifications.
                SelectedElementItem = null;
                SelectedElementItem = nodeItem;
            });  
        }

        /// <summary>
        /// Find tree node for instance location
        /// </summary>
        /// <param name="nodeItem"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        private static SaveInstanceLocationNodeViewModel FindTreeNode(SaveInstanceLocationNodeViewModel nodeItem, string path)
        {
            //Try and match in the children of current node
            var node = nodeItem.TemplateFolders.FirstOrDefault(item => item.Path.Equals(path));
            if (node == null)
            {
                //try and match in the children of current node's children that forms part of the path
                var children = nodeItem.TemplateFolders.Where(item => path.Contains(item.Path));
                foreach (var child in children)
                {
                    var match = FindTreeNode(child, path);
                    //Loop until node has been matched
                    if (match != null)
                    {
                        // Each ancestor on the way back up the recursion expands itself, so the
                        // whole chain down to the match ends up open.
                        nodeItem.IsExpanded = true;
                        node = match;
                        break;
                    }
                }
            }
            else
            {
                //Instance Location node has been found
                nodeItem.IsExpanded = true;
                node.IsSelected = true;
            }
            // Null means no node below nodeItem has exactly the target path.
            return node;
        }

        /// <summary>
        /// Handles the Save location command logic.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private void SaveLocationCommandHandler(object parameter)
        {
            // Assumes a node is selected; IsOkEnabled is false while SelectedElementItem is null,
            // which is what keeps this handler from running without one.
            var folder = SelectedElementItem.Model as ApplicationFolder;
            if (folder != null)
            {
                //Update project location
                SaveViewModel.TargetFolder = folder;
                // The location text is recomputed from the folder itself, so it always matches the
                // folder that was just locked as the target.
                SaveViewModel.InstanceLocation = Helper.CalculatePath(folder);
            }

            //Close dialog
            if (SaveViewModel.BrowseDailog != null)
            {
                // Reporting OK through the stored feedback object is how this view model closes
                // the dialog that BrowseInstanceLocation opened.
                SaveViewModel.BrowseDailog.Invoked(System.Windows.MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// gets HelpContext
        /// </summary>
        /// <param name="item"></param>
        /// <param name="invokeContext"></param>
        /// <returns></returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help for this dialog always uses the same context, whatever the item or the invoke
            // context.
            return new HelpContext("GT.TemplateSaveDialog", false);
        }
        /// <summary>
        /// gets CanHandle
        /// </summary>
        /// <param name="item"></param>
        /// <param name="invokeContext"></param>
        /// <returns></returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        #endregion
    }
}
