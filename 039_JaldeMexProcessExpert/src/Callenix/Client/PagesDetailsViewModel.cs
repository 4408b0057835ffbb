namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Explorer.ViewModels;
    using ClientEssentials.UIFramework.Helpers;
    using ProjectWorkArea.Explorer;
    using Vjc.Project;

    /// <summary>
    /// The PagesDetailsViewModel.
    /// </summary>
    public class PagesDetailsViewModel : ContainerDetailsViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PagesDetailsViewModel" /> class.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="frame">The view frame.</param>
        public PagesDetailsViewModel(VjcProject project, ITreeListViewItemViewModel parent, IViewFrame frame)
            : base(frame)
        {
            // Pages are wrapped with the parent as owner so each container view model sits under
            // the explorer node that created this view.
            Containers = project.Pages.AsViewModelCollection<Page, ExplorerContainerViewModelBase>((IViewModel)parent);

            IconResourceKey = "Vjc_Pages";
            HeaderBrushKey = "BR_SE_Honeysuckle_orange";
            // Reordering is allowed, so the visible order of containers can be changed by the user
            // in this view.
            AllowContainerReorder = true;
            ContainerType = "Pages";
        }

        /// <summary>
        /// Gets the help context related to the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// A help context string for the specified <paramref name="item" />; or null, if there is no information available.
        /// </returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.PageContainerView", false);
        }
    }
}
