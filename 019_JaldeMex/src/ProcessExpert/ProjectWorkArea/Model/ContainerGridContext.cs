using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Application;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Model
{
    /// <summary>
    /// Defines the container grid relationship, container state and its viewModel.
    /// </summary>
    public class ContainerGridContext
    {
        /// <summary>
        /// Gets or sets the container type.
        /// </summary>
        /// <value>Value of container type.</value>
        public string ContainerType { get; set; }


        /// <summary>
        /// Gets or sets the UI context.
        /// </summary>
        /// <value>Value of context type.</value>
        public string UIContext { get; set; }


        /// <summary>
        /// Gets or sets the parent.
        /// </summary>
        /// <value>View model of parent item </value>
        public ITreeListViewItemViewModel Parent { get; set; }

    }
}
