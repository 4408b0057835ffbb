namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.ViewModels.InstanceManagement
{
    using System.Windows.Input;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Utils;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// A node in the save-location folder tree; child nodes go in TemplateFolders, and the node
    /// wraps an ApplicationFolder model.
    /// </summary>
    public class SaveInstanceLocationNodeViewModel : ViewModelBase
    {
        /// <summary>
        /// The parent view model.
        /// </summary>
        private readonly SaveTemplateLocationViewModel parentViewModel;

        /// <summary>
        /// Determines whether IsSelected
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Determines whether IsExpanded
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// The name to show.
        /// </summary>
        private string nameToShow;

        /// <summary>
        /// The path to show.
        /// </summary>
        private string path;

        /// <summary>
        /// Node tooltip
        /// </summary>
        private string nodeToolTip;

        #region Public Properity

        /// <summary>
        /// Gets TemplateFolders
        /// </summary>
        public SuspendableObservableCollection<SaveInstanceLocationNodeViewModel> TemplateFolders { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether IsSelected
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
        /// Gets or sets a value indicating whether IsExpanded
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
        /// Gets or sets NameToShow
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
                if (!(nameToShow == value))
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
                if (!(path == value))
                {
                    path = value;
                    RaiseViewModelPropertyChanged("Path");
                }
            }
        }

        /// <summary>
        /// Gets MouseDoubleClickCommand
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> MouseDoubleClickCommand { get; private set; }

        /// <summary>
        /// Gets or sets Node tooltip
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
                if (!(nodeToolTip == value))
                {
                    nodeToolTip = value;
                    RaiseViewModelPropertyChanged("NodeToolTip");
                }
            }
        }

        #endregion

        /// <summary>
        /// Initialize the instance of SaveInstanceLocationNodeViewModel class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="parentViewModel">
        /// The parent view model.
        /// </param>
        /// <param name="frame">
        /// The frame.
        /// </param>
        /// <param name="displayName">
        /// The display Name.
        /// </param>
        public SaveInstanceLocationNodeViewModel(object model, SaveTemplateLocationViewModel parentViewModel, IViewFrame frame, string displayName)
            : base(model, frame)
        {
            // The child collection exists from construction, so a tree binding never sees null.
            this.TemplateFolders = new SuspendableObservableCollection<SaveInstanceLocationNodeViewModel>();
            this.parentViewModel = parentViewModel;

            this.NameToShow = displayName;
            this.MouseDoubleClickCommand = new RelayCommand<MouseButtonEventArgs>(this.MouseDoubleClickCommandHandler);

            // The model must be an ApplicationFolder; any other type throws at this cast.
            this.Path = Helper.CalculatePath((ApplicationFolder)model);
            // An empty or whitespace path is treated as the top level and shown with the "Global
            // Templates" tooltip; any other node shows its path.
            this.NodeToolTip = string.IsNullOrWhiteSpace(Path) ? "Global Templates" : Path;
        }

        /// <summary>
        /// Triggered on mouse double click.
        /// </summary>
        /// <param name="eventArgs">
        /// Th event args.
        /// </param>
        private void MouseDoubleClickCommandHandler(MouseButtonEventArgs eventArgs)
        {
            // A double click toggles expansion in place, so opening and closing a folder does not
            // change which node is selected.
            IsExpanded = !IsExpanded;
        }
    }
}
