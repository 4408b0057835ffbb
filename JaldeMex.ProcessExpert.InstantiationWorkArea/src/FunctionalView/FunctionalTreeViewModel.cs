namespace JaldeMex.ProcessExpert.InstantiationWorkArea.FunctionalView
{
    using System.Collections.Generic;
    using System.Windows.Media;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.Common.Explorer.ViewModels;

    /// <summary>
    /// The functional tree of a container: its folders and sections as the server gives them, each
    /// section shown with the section icon; choosing a section opens its editor through the host.
    /// </summary>
    public class FunctionalTreeViewModel : Disposable
    {
        public FunctionalTreeViewModel(IList<FolderChildren> hierarchy, Geometry sectionIcon, string graphicResourceKey, INavigateToSectionEditor navigator)
        {
            Items = hierarchy;
            SectionIcon = sectionIcon;
            GraphicResourceKey = graphicResourceKey;
            Navigator = navigator;
        }

        /// <summary>
        /// Gets the top items of the tree.
        /// </summary>
        public IList<FolderChildren> Items { get; private set; }

        public Geometry SectionIcon { get; private set; }

        public string GraphicResourceKey { get; private set; }

        public INavigateToSectionEditor Navigator { get; private set; }

        /// <summary>
        /// Gets the key of the help topic of the tree.
        /// </summary>
        public string ContextualHelpKey { get; private set; }

        public void SetContextualHelpKey(string key)
        {
            ContextualHelpKey = key;
        }
    }
}
