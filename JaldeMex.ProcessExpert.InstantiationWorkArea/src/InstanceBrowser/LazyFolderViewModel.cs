namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// Row view model of one folder in an instance browser; its children (sub folders, then
    /// instances) are loaded when it is first expanded.
    /// </summary>
    public class LazyFolderViewModel : LazyParentViewModel<Folder>
    {
        /// <summary>
        /// The identifier shown for the folder.
        /// </summary>
        protected string identifier;

        public LazyFolderViewModel(BrowserLazyItemConstructionInfo lazyItemConstructionInfo)
            : this(lazyItemConstructionInfo, new FolderCollectionManager())
        {
        }

        public LazyFolderViewModel(BrowserLazyItemConstructionInfo lazyItemConstructionInfo, IItemCollectionManager<Folder> folderCollectionManager)
            : base(lazyItemConstructionInfo, folderCollectionManager)
        {
            this.identifier = ((Folder)this.Model).Identifier;
        }

        /// <summary>
        /// Gets or sets the identifier of the folder.
        /// </summary>
        public virtual string Identifier
        {
            get { return this.identifier; }
            set { this.identifier = value; }
        }

        /// <summary>
        /// Gets the hierarchy level of a folder of the browser: the level of the browser's root
        /// plus the number of rows above the folder's row.
        /// </summary>
        protected int GetHierarchyLevel(Folder folder, int initFolderHierarchy)
        {
            int level = initFolderHierarchy;
            for (ILazyParentViewModel parent = folder == Model ? Parent : null; parent != null; parent = parent.Parent)
            {
                level++;
            }

            return level;
        }

        /// <inheritdoc />
        public override string GetColumnMappingFromBinding(string bindingMember)
        {
            return bindingMember;
        }
    }

    /// <summary>
    /// The children of a folder: its sub folders, then its instances, each a lazy row the
    /// frame's view model factory builds with the folder's construction info.
    /// </summary>
    public class FolderCollectionManager : IItemCollectionManager<Folder>
    {
        public IObservableCollection<ILazyItemViewModel> GetObservableCollection(LazyItemConstructionInfo lazyItemConstructionInfo, ILazyParentViewModel parent, Folder item)
        {
            var children = new ObservableCollection<ILazyItemViewModel>();
            var folder = (LazyFolderViewModel)parent;
            var browserInfo = lazyItemConstructionInfo as InstanceBrowserLazyItemConstructionInfo;
            foreach (var child in item.Folders.Cast<object>().Concat(item.Instances))
            {
                var context = new LazyItemWithSystemViewModelContext { Model = child, ViewFrame = folder.Frame, Parent = parent, System = browserInfo?.System };
                var info = browserInfo == null
                    ? new BrowserLazyItemConstructionInfo { LazyViewModelContextWithParent = context }
                    : new InstanceBrowserLazyItemConstructionInfo { LazyViewModelContextWithParent = context, System = browserInfo.System, MainController = browserInfo.MainController, LiveShapingProperties = browserInfo.LiveShapingProperties };
                children.Add(folder.Frame.ViewModelFactory.CreateViewModel<ILazyItemViewModel, object>(child, folder.Frame, context, info));
            }

            return children;
        }
    }
}
