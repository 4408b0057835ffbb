namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search
{
    using Resources;
    using Application;
    using Instantiation;
    using Data;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;

    /// <summary>
    /// Application Explorer Context
    /// </summary>
    public class ApplicationExplorerContext : ApplicationContext
    {
        /// <summary>
        /// Gets or sets a value indicating whether this is a search context.
        /// </summary>
        /// <value><c>true</c> if this is a search context; otherwise, <c>false</c>.</value>
        public bool IsSearchContext
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationExplorerContext" /> class.
        /// </summary>
        /// <param name="viewFrame">The view frame.</param>
        public ApplicationExplorerContext(IViewFrame viewFrame) 
            : base(viewFrame)
        {
        }

        /// <summary>
        /// Navigates the specified entity
        /// </summary>
        /// <param name="sender">The entity</param>
        public override void Search(Entity sender)
        {
            // Navigation from a search always puts the editor into search context, whatever
            // IsSearchContext holds.
            this.Editor.IsSearchContext = true;
            var folder = sender as ApplicationFolder;
            if (folder == null)
            {
                // Anything that is not an ApplicationFolder is taken to be an ApplicationInstance.
                // Other entity types throw InvalidCastException here.
                var instance = (ApplicationInstance)sender;
                // An instance without a parent is treated as no longer in the hierarchy, so it is
                // taken out of the search results rather than navigated to.
                if (instance.Parent == null)
                {
                    this.Editor.DeleteInstanceFromSearchResult(instance, ApplicationTextResources.SearchNavigateAction);
                }
                else
                {
                    this.Editor.NavigateToInstance(instance);
                }
            }
            else
            {
                this.Editor.NavigateToFolder(folder);
            }
        }

        /// <summary>
        /// Edit the selected instance from explorer
        /// </summary>
        /// <param name="sender">Selected instance from explorer</param>
        public override void EditExplorerItem(Entity sender)
        {
            this.Editor.IsSearchContext = this.IsSearchContext;
            var folder = sender as ApplicationFolder;
            if (folder == null)
            {
                var instance = (ApplicationInstance)sender;
                // Stale instances are removed only in search context. Outside a search, a
                // parentless instance is still sent to EditInstance.
                if (this.IsSearchContext && instance.Parent == null)
                {
                    this.Editor.DeleteInstanceFromSearchResult(instance, ApplicationTextResources.SearchEditAction);
                    // Both the editor's flag and this context's flag are reset, so the next edit
                    // does not start in search mode.
                    this.Editor.IsSearchContext = this.IsSearchContext = false;
                }
                else
                {
                    this.Editor.EditInstance((ApplicationInstance)sender);
                }
            }
            else
            {
                this.Editor.EditFolder(folder);
            }

            // The flag is used for one edit only. After any edit it is back to false.
            if (this.IsSearchContext)
            {
                this.IsSearchContext = false;
            }
        }

        /// <summary>
        /// Expands the whole hierarchy
        /// </summary>
        /// <param name="folder">The parent folder to expand</param>
        public override void ExpandAllHierarchy(ILazyParentViewModel folder)
        {
            this.Editor.ExpandAllHierarchy(folder);
        }

        /// <summary>
        /// Collapses the whole hierarchy
        /// </summary>
        /// <param name="folder">The parent folder to collapse</param>
        public override void CollapseAllHierarchy(ILazyParentViewModel folder)
        {
            this.Editor.CollapseAllHierarchy(folder);
        }

        /// <summary>
        /// Expands the folder in the hierarchy
        /// </summary>
        /// <param name="folder">The parent folder to expand</param>
        public override void ExpandFolder(ILazyParentViewModel folder)
        {
            this.Editor.ExpandFolder(folder);
        }
    }
}
