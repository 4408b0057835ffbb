namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search
{
    using Resources;
    using Application;
    using Instantiation;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;

    /// <summary>
    /// App Frame Context
    /// </summary>
    public class ApplicationContext : DefaultFrameContext
    {
        /// <summary>
        /// Gets the Editor.
        /// </summary>
        /// <value>The Editor.</value>
        public FrameViewModel Editor
        {
            get
            {
                // The cast throws if the frame's content is not a FrameViewModel. Every member
                // that uses Editor depends on this.
                return (FrameViewModel)this.ViewFrame.Content;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationContext" /> class.
        /// </summary>
        /// <param name="viewFrame">The view frame.</param>
        public ApplicationContext(IViewFrame viewFrame)
            : base(viewFrame)
        {
        }

        /// <summary>
        /// Searches the specified instantiation object model.
        /// </summary>
        /// <param name="sender">The sender</param>
        public virtual void Search(Data.Entity sender)
        {
        }

        /// <summary>
        /// Edits the explorer item.
        /// </summary>
        /// <param name="sender">The sender</param>
        public virtual void EditExplorerItem(Data.Entity sender)
        {
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public GraphicDesign GetGraphicDesign(System.Type type)
        {
            // The three GetGraphicDesign overloads all go to the frame content's graphics.
            // Overload resolution picks the overload from the argument's compile-time type, so a
            // Type or string passed as object reaches the object overload.
            return this.ViewFrame.Content.Graphics.GetGraphicDesign(type);
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns></returns>
        public GraphicDesign GetGraphicDesign(object sender)
        {
            return this.ViewFrame.Content.Graphics.GetGraphicDesign(sender);
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns></returns>
        public GraphicDesign GetGraphicDesign(string typeName)
        {
            return this.ViewFrame.Content.Graphics.GetGraphicDesign(typeName);
        }

        /// <summary>
        /// Gets the resource from the frame actor as a generic type
        /// </summary>
        /// <typeparam name="T">Generic Type</typeparam>
        /// <param name="resourceKey">the resource key</param>
        /// <returns>the resources as the requested type</returns>
        public T GetResource<T>(string resourceKey)
        {
            // The cast throws InvalidCastException if the resource is not a T. It throws
            // NullReferenceException if the resource is missing and T is a value type.
            return (T)FrameViewRegistrationService.GetResource(this.ViewFrame.FrameId, resourceKey);
        }

        /// <summary>
        /// Clears the search
        /// </summary>
        public void ClearSearch()
        {
            // Clearing the text goes through the SearchValue setter, which sends a query even for
            // the empty string.
            this.Editor.SearchTool.SearchValue = string.Empty;
        }

        /// <summary>
        /// Expands the whole hierarchy
        /// </summary>
        /// <param name="folder">The parent folder to expand</param>
        public virtual void ExpandAllHierarchy(ILazyParentViewModel folder)
        {
        }

        /// <summary>
        /// Collapses the whole hierarchy
        /// </summary>
        /// <param name="folder">The parent folder to collapse</param>
        public virtual void CollapseAllHierarchy(ILazyParentViewModel folder)
        {
        }

        /// <summary>
        /// Expands the folder in the hierarchy
        /// </summary>
        /// <param name="folder">The parent folder to expand</param>
        public virtual void ExpandFolder(ILazyParentViewModel folder)
        {
        }
    }
}
