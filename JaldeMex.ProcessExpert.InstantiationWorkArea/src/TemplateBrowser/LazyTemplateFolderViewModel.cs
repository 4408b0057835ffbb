/*
 * Shows a folder as a template browser row whose child rows are built by a nested collection
 * manager. Every child node of the group becomes a lazy row made by the frame's view model
 * factory, with references replaced by their targets. Each child gets this row as its parent, the
 * same frame, and the main controller passed down from the parent's construction info, so the
 * whole tree shares one controller.
 */
namespace JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Row of a folder (or the root) of the template repository in a template browser; its
    /// children are its sub folders and the templates its references point at.
    /// </summary>
    public class LazyTemplateFolderViewModel : LazyParentViewModel<Group>
    {
        public LazyTemplateFolderViewModel(TemplateBrowserLazyItemConstructionInfo lazyItemConstructionInfo)
            : base(lazyItemConstructionInfo, new GroupItemsCollectionManager())
        {
        }

        /// <inheritdoc />
        public override string GetColumnMappingFromBinding(string bindingMember)
        {
            // Column mappings are the binding member names, unchanged.
            return bindingMember;
        }

        private class GroupItemsCollectionManager : IItemCollectionManager<Group>
        {
            public IObservableCollection<ILazyItemViewModel> GetObservableCollection(LazyItemConstructionInfo lazyItemConstructionInfo, ILazyParentViewModel parent, Group item)
            {
                var children = new ObservableCollection<ILazyItemViewModel>();
                // Both casts assume this row class and the template browser construction info; any
                // other type throws InvalidCastException.
                var frame = ((LazyTemplateFolderViewModel)parent).Frame;
                var mainController = ((TemplateBrowserLazyItemConstructionInfo)lazyItemConstructionInfo).MainController;
                foreach (var node in item.Children)
                {
                    object model = node is Reference reference ? (object)reference.Target : node;
                    var context = new LazyItemWithParentViewModelContext { Model = model, ViewFrame = frame, Parent = parent };
                    var info = new TemplateBrowserLazyItemConstructionInfo { LazyViewModelContextWithParent = context, MainController = mainController };
                    children.Add(frame.ViewModelFactory.CreateViewModel<ILazyItemViewModel, object>(model, frame, context, info));
                }

                return children;
            }
        }
    }
}
