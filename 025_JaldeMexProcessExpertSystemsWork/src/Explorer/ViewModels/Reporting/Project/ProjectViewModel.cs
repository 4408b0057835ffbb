namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.ViewModels.Reporting.Project
{
    using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Reporting;
    using JaldeMex.ProcessExpert.Systems.ReportGeneration;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The ProjectViewModel class
    /// </summary>
    public class ProjectViewModel : ViewModelBase
    {
       
        /// <summary>
        /// Flag for show assignments of the control project.
        /// </summary>
        private bool showcontrolProAssignments;

        /// <summary>
        /// Flag for show sections of the control project.
        /// </summary>
        private bool showControlSections;

        /// <summary>
        /// Flag for show assignments of the supervision project.
        /// </summary>
        private bool showSupProAssignments;

        /// <summary>
        /// Flag for show genies of the supervision project.
        /// </summary>
        private bool showSupProGenies;

        /// <summary>
        /// Flag for show pages of the supervision project.
        /// </summary>
        private bool showSupProPages;

        /// <summary>
        /// Flag for show tags of the supervision project.
        /// </summary>
        private bool showSupProTags;

        /// <summary>
        /// ViewModel for Control Projects
        /// </summary>
        private SuspendableObservableCollection<ProjectNodeItemViewModel> controlProjectItems;

        /// <summary>
        /// ViewModel for Supervion Projects
        /// </summary>
        private SuspendableObservableCollection<ProjectNodeItemViewModel> supvProjectItems;

        /// <summary>
        /// The delegate for handling Root node selection change.
        /// </summary> 
        /// <param name="sender">The instance that raise the event</param>
        /// <param name="enable">enable value</param>
        public delegate void RootNodeSelectionChanged(object sender, bool enable);

        /// <summary>
        /// The event for the root node selection change
        /// </summary>
        public event RootNodeSelectionChanged OnRootNodeSelectionChanged;

        /// <summary>
        /// Gets or sets a value indicating whether assignments are selected
        /// on left pannel for control project.
        /// </summary>  
        public bool IsControlProjectRootSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether assignments are selected
        /// on left pannel for supervision project.
        /// </summary>
        public bool IsSupervisionProjectRootSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show control project assignments.
        /// </summary>                
        [RaisePropertyChanged]
        public bool ShowControlProjectAssignments
        {
            get
            {                
                return this.showcontrolProAssignments;
            }

            set
            {
                if (this.showcontrolProAssignments != value)
                {
                    this.showcontrolProAssignments = value;
                    this.RaiseViewModelPropertyChanged("ShowControlProjectAssignments");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show control project section views.
        /// </summary>        
        [RaisePropertyChanged]
        public bool ShowControlProjectSections
        {
            get
            {                
                return this.showControlSections;
            }

            set
            {
                if (this.showControlSections != value)
                {
                    this.showControlSections = value;
                    this.RaiseViewModelPropertyChanged("ShowControlProjectSections");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show control and supervision project assignments.
        /// </summary>               
        [RaisePropertyChanged]
        public bool ShowSupProjectAssignments
        {
            get
            {
                return this.showSupProAssignments;
            }

            set
            {
                if (this.showSupProAssignments != value)
                {
                    this.showSupProAssignments = value;
                    this.RaiseViewModelPropertyChanged("ShowSupProjectAssignments");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show control and supervision project genies views.
        /// </summary>                
        [RaisePropertyChanged]
        public bool ShowSupProjectGenies
        {
            get
            {
                return this.showSupProGenies;
            }

            set
            {
                if (this.showSupProGenies != value)
                {
                    this.showSupProGenies = value;
                    this.RaiseViewModelPropertyChanged("ShowSupProjectGenies");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show supervision project pages.
        /// </summary>      
        [RaisePropertyChanged]
        public bool ShowSupProjectPages
        {
            get
            {
                return this.showSupProPages;
            }

            set
            {
                if (this.showSupProPages != value)
                {
                    this.showSupProPages = value;
                    this.RaiseViewModelPropertyChanged("ShowSupProjectPages");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show supervision project tags.
        /// </summary>                
        [RaisePropertyChanged]
        public bool ShowSupProjectTags
        {
            get
            {
                return this.showSupProTags;
            }

            set
            {
                if (this.showSupProTags != value)
                {
                    this.showSupProTags = value;
                    this.RaiseViewModelPropertyChanged("ShowSupProjectTags");
                }
            }
        }

        /// <summary>
        /// Gets or sets the list of the Control Project.
        /// </summary>
        public IList<ProjectNodeItemViewModel> ControlProjects { get; set; }

        /// <summary>
        /// Gets or sets the list of the Supervision Project
        /// </summary>
        public IList<ProjectNodeItemViewModel> SupervisionProjects { get; set; }

        /// <summary>
        /// Gets or sets the tree of the control project.
        /// </summary>
        [RaisePropertyChanged]
        public SuspendableObservableCollection<ProjectNodeItemViewModel> ControlProjectItems
        {
            get
            {
                return this.controlProjectItems;
            }

            set
            {
                if (this.controlProjectItems != value)
                {
                    this.controlProjectItems = value;
                    this.RaiseViewModelPropertyChanged("ControlProjectItems");
                }
            }
        }

        /// <summary>
        /// Gets or sets the tree of the supervision project.
        /// </summary>
        [RaisePropertyChanged]
        public SuspendableObservableCollection<ProjectNodeItemViewModel> SupervisionProjectItems
        {
            get
            {
                return this.supvProjectItems;
            }

            set
            {
                if (this.supvProjectItems != value)
                {
                    this.supvProjectItems = value;
                    this.RaiseViewModelPropertyChanged("SupervisionProjectItems");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the ProjectViewModel class.
        /// </summary>
        /// <param name="frame">The associated AtomicViewFrame instance.</param>
        /// <param name="items">The param of project report items.</param>
        public ProjectViewModel(IViewFrame frame, ProjectReportItems items)
            : base(frame)
        {
            // Flat lists of the leaf nodes only; GetProjectReply reads selection from these, not
            // from the trees.
            this.ControlProjects = new List<ProjectNodeItemViewModel>();
            this.SupervisionProjects = new List<ProjectNodeItemViewModel>();

            this.ShowControlProjectAssignments = false;
            this.ShowControlProjectSections = false;
            this.ShowSupProjectAssignments = false;
            this.ShowSupProjectGenies = false;
            this.ShowSupProjectPages = false;
            this.ShowSupProjectTags = false;

            this.IsControlProjectRootSelected = false;
            this.IsSupervisionProjectRootSelected = false;   

            // Runs after the flags are reset, and LoadProjectTree checks every root, so by the
            // time the constructor returns both roots that exist report as selected.
            this.LoadProjectTree(items);       
        }

        /// <summary>
        /// Handles the event of root node selection change in the tree view panel.
        /// The assignments and genies/graphics views have a tick box.
        /// The view(s) must be done only for what is already ticked in the treeview.
        /// </summary>
        /// <param name="sender">The sender node in tree view.</param>
        /// <param name="enable">The enable / unable.</param>
        private void OnRootSelectionChanged(object sender, bool enable)
        {
            var item = sender as ProjectNodeItemViewModel;
            if (item != null)
            {
                // The identifier strings must match those given to the roots in LoadProjectTree;
                // any other root is ignored.
                if (item.IsRoot && item.Identifier == "ControlProject")
                {
                    // Enabling only marks the root selected; the view flags stay as the user set
                    // them.
                    if (enable)
                    {
                        this.IsControlProjectRootSelected = true;                        
                    }
                    else
                    {
                        // Unticking the root clears the dependent view flags so no view is
                        // requested for projects that are no longer selected.
                        this.ShowControlProjectAssignments = false;
                        this.ShowControlProjectSections = false;
                        this.IsControlProjectRootSelected = false;                       
                    }

                    // Forwarded with the same value for both roots, so listeners cannot tell which
                    // tree changed without checking the two Is…RootSelected flags.
                    if (this.OnRootNodeSelectionChanged != null)
                    {                        
                        this.OnRootNodeSelectionChanged(this, enable);
                    }
                }
                else if (item.IsRoot && item.Identifier == "SupervisionProject")
                {
                    if (enable)
                    {
                        this.IsSupervisionProjectRootSelected = true;
                    }
                    else
                    {
                        this.ShowSupProjectAssignments = false;
                        this.ShowSupProjectGenies = false;
                        this.ShowSupProjectPages = false;
                        this.ShowSupProjectTags = false;
                        this.IsSupervisionProjectRootSelected = false;                                               
                    }

                    if (this.OnRootNodeSelectionChanged != null)
                    {                        
                        this.OnRootNodeSelectionChanged(this, enable);
                    }
                }
            }
        }

        /// <summary>
        /// The method to load project tree.
        /// </summary>
        /// <param name="projectReportItems">preloaded project report items.</param>
        public void LoadProjectTree(ProjectReportItems projectReportItems)
        {           
            // A null argument leaves both trees unset, so the tree properties may stay null.
            if (projectReportItems != null)
            {
                //// 1. Load Control Project
                if (projectReportItems.ControlProjectRecords != null
                    && projectReportItems.ControlProjectRecords.Any())
                {
                    // A tree is built only once; calling this again with other records adds
                    // nothing while the tree already exists.
                    if (this.ControlProjectItems == null)
                    {
                        this.ControlProjectItems = new SuspendableObservableCollection<ProjectNodeItemViewModel>();
                        ProjectNodeItemViewModel controlRoot = new ProjectNodeItemViewModel()
                        {
                            Identifier = "ControlProject",
                            Key = -1,
                            IsRoot = true,
                            IsExpanded = true,
                        };
                        // Subscribed before the default check below, so that check raises
                        // OnRootSelectionChanged and marks the control root selected.
                        controlRoot.OnRootSelectionChanged += this.OnRootSelectionChanged;
                        this.ControlProjectItems.Add(controlRoot);

                        //// 2. Load Control Project Children Node
                        foreach (var item in projectReportItems.ControlProjectRecords)
                        {
                            // Records with a blank identifier are skipped and never appear in the
                            // tree or in the reply.
                            if (!string.IsNullOrWhiteSpace(item.Identifier))
                            {
                                ProjectNodeItemViewModel controlChild = new ProjectNodeItemViewModel()
                                {
                                    Identifier = item.Identifier,
                                    Key = item.Key,
                                    Parent = controlRoot,
                                    IsRoot = false
                                };
                                controlRoot.ChildrenList.Add(controlChild);
                                this.ControlProjects.Add(controlChild);
                            }
                        }

                        //// Set the default selected to all control project node.
                        var cn = this.ControlProjectItems.First(x => x.IsRoot == true);
                        // Goes through CheckByUser, which checks every child, then raises the root
                        // event with true.
                        cn.IsChecked = true;
                    }
                }

                //// 3. Load Supervision Project
                if (projectReportItems.SupervisionProjectRecords != null
                    && projectReportItems.SupervisionProjectRecords.Any())
                {
                    if (this.SupervisionProjectItems == null)
                    {
                        this.SupervisionProjectItems = new SuspendableObservableCollection<ProjectNodeItemViewModel>();
                        ProjectNodeItemViewModel supvRoot = new ProjectNodeItemViewModel()
                        {
                            Identifier = "SupervisionProject",
                            Key = -1,
                            IsRoot = true,
                            IsExpanded = true
                        };
                        // Must be attached before pn.IsChecked is set below, or
                        // IsSupervisionProjectRootSelected would stay false.
                        supvRoot.OnRootSelectionChanged += this.OnRootSelectionChanged;
                        this.SupervisionProjectItems.Add(supvRoot);

                        //// Load Supervision Project Children Node
                        foreach (var item in projectReportItems.SupervisionProjectRecords)
                        {
                            if (!string.IsNullOrWhiteSpace(item.Identifier))
                            {                                
                                ProjectNodeItemViewModel supvChild = new ProjectNodeItemViewModel()
                                {
                                    Identifier = item.Identifier,
                                    Key = item.Key,
                                    Parent = supvRoot,
                                    IsRoot = false
                                };
                                supvRoot.ChildrenList.Add(supvChild);
                                this.SupervisionProjects.Add(supvChild);
                            }                            
                        }

                        //// Set the default selected to all supervision project node.
                        var pn = this.SupervisionProjectItems.First(x => x.IsRoot == true);
                        // If every supervision record had a blank identifier the root has no
                        // children and still ends up checked, with nothing to report.
                        pn.IsChecked = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the project reply.
        /// </summary>
        /// <returns>project exploer reply</returns>
        public ProjectExplorerReply GetProjectReply()
        {            
            ProjectExplorerReply reply = new ProjectExplorerReply();
            reply.ShowControlProjectAssignments = this.ShowControlProjectAssignments;
            reply.ShowControlProjectSections = this.ShowControlProjectSections;
            reply.ShowSupProjectAssignments = this.ShowSupProjectAssignments;
            reply.ShowSupProjectGenies = this.ShowSupProjectGenies;
            reply.ShowSupProjectPages = this.ShowSupProjectPages;
            reply.ShowSupProjectTags = this.ShowSupProjectTags;            
            // New lists are always created, so an empty selection yields empty lists, never null.
            reply.SelectedControlProjectRecords = new List<ControlProjectRecord>();
            reply.SelectedSupervisionProjectRecords = new List<SupervisionProjectRecord>();

            // Only leaf nodes with a definite true are included; roots are never in these lists.
            foreach (var item in this.ControlProjects.Where(item => item.IsChecked == true))
            {
                // Fresh records carry only Identifier and Key, so any other data on the records
                // loaded earlier is not passed on.
                ControlProjectRecord cpr = new ControlProjectRecord()
                {
                    Identifier = item.Identifier,
                    Key = item.Key
                };
                reply.SelectedControlProjectRecords.Add(cpr);
            }

            foreach (var item in this.SupervisionProjects.Where(item => item.IsChecked == true))
            {
                SupervisionProjectRecord spr = new SupervisionProjectRecord()
                {
                    Identifier = item.Identifier,
                    Key = item.Key
                };
                reply.SelectedSupervisionProjectRecords.Add(spr);
            }         
                 
            return reply;            
        }
    }
}
