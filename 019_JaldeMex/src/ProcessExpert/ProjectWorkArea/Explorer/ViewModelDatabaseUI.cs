using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// Builds the explorer's node of a service of the project.
    /// </summary>
    public static class ViewModelDatabaseUI
    {
        /// <summary>
        /// The node of the service: a project item of the explorer.
        /// </summary>
        public static ViewModelBase CreateViewModel(object model, IViewFrame view)
        {
            return new ProjectItemViewModel((ProjectItem)model, null, view);
        }
    }
}
