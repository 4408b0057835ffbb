using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Save Template Location Select Folder node view model
    /// </summary>
    public class SaveTemplateLocationNodeViewModel : ViewModelBase
    {
        /// <summary>
        /// Save Template Location View Model
        /// </summary>
        private readonly SaveTemplateLocationViewModel parentViewModel;

        /// <summary>
        /// Field for IsSelected
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Field for IsExpanded
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// Field for NameToShow
        /// </summary>
        private string nameToShow;

        /// <summary>
        /// Field for Path
        /// </summary>
        private string path;

        /// <summary>
        /// Field for NodeToolTip
        /// </summary>
        private string nodeToolTip;

        /// <summary>
        /// Gets or sets the TemplateFolders
        /// </summary>
        public SuspendableObservableCollection<SaveTemplateLocationNodeViewModel> TemplateFolders { get; private set; }

        /// <summary>
        /// Is this node selected
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    RaiseViewModelPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Is Expanded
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
                    isExpanded = value;
                    RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// Gets or sets Name To Show
        /// </summary>
        [RaisePropertyChanged]
        public string NameToShow
        {
            get
            {
                return nameToShow;
            }

            set
            {
                if (nameToShow != value)
                {
                    nameToShow = value;
                    RaiseViewModelPropertyChanged("NameToShow");
                }
            }
        }

        /// <summary>
        /// Gets or sets Path
        /// </summary>
        [RaisePropertyChanged]
        public string Path
        {
            get
            {
                return path;
            }

            set
            {
                if (path != value)
                {
                    path = value;
                    RaiseViewModelPropertyChanged("Path");
                }
            }
        }

        /// <summary>
        /// mouse double click command for tree node
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> MouseDoubleClickCommand { get; private set; }

        /// <summary>
        /// Gets and sets the tool tip of Tree node
        /// </summary>
        [RaisePropertyChanged]
        public string NodeToolTip
        {
            get
            {
                return nodeToolTip;
            }

            set
            {
                if (nodeToolTip != value)
                {
                    nodeToolTip = value;
                    RaiseViewModelPropertyChanged("NodeToolTip");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveTemplateLocationNodeViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parentViewModel">ViewModel of parent</param>
        /// <param name="frame">The frame.</param>
        /// <param name="displayName">The display name.</param>
        public SaveTemplateLocationNodeViewModel(object model, SaveTemplateLocationViewModel parentViewModel, IViewFrame frame, string displayName)
            : base(model, frame)
        {
            // The child collection is created before anything else, so the tree can add children
            // right after construction.
            TemplateFolders = new SuspendableObservableCollection<SaveTemplateLocationNodeViewModel>();
            this.parentViewModel = parentViewModel;
            NameToShow = displayName;
            MouseDoubleClickCommand = new RelayCommand<MouseButtonEventArgs>(MouseDoubleClickCommandHandler);
            // The model must be a Templatization.Node, or the cast throws.
            Path = Helper.CalculatePath((Templatization.Node)model);
            // An empty or whitespace path marks the global root, which shows a fixed tooltip
            // instead.
            NodeToolTip = string.IsNullOrWhiteSpace(Path) ? "Global Templates" : Path;
        }

        /// <summary>
        /// Used to expand groups for mouse double click on tree node
        /// </summary>
        /// <param name="eventArgs">provides MouseButtonEventArgs</param>
        private void MouseDoubleClickCommandHandler(MouseButtonEventArgs eventArgs)
        {
            // A double click toggles expansion, so a second one collapses the node again.
            IsExpanded = !IsExpanded;
        }
    }
}
