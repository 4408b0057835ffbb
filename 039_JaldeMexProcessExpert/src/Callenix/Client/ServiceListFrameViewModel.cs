/*
 * Shows the services of a cluster as a titled grid. The constructor walks up from the parent item
 * to the cluster model and hands its service collection to the base class, then sets the frame
 * icon and title. The casts throw unless the parent is a project tree item whose own parent is a
 * ClusterViewModel.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System.Globalization;
    using System.Windows.Media;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.Project;
    using ProjectWorkArea.Explorer;
    using ProjectWorkArea.Resources;
    using CommonResources.Resources;
    using Vjc.Project;

    /// <summary>
    /// Service list frame view model.
    /// </summary>
    public class ServiceListFrameViewModel : ServiceListFrameBaseViewModel<PeService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceListFrameViewModel" /> class.
        /// </summary>
        /// <param name="parentViewModel">The parent.</param>
        public ServiceListFrameViewModel(TransientItemViewModel parentViewModel)
            : base(parentViewModel, ((Cluster)(((ProjectTreeItemViewModel)parentViewModel).Parent as ClusterViewModel).Model).Services)
        {
            // The as cast leaves the icon null when the named resource is not a Geometry.
            FrameTitleIcon = parentViewModel.Frame.GetNamedResource("Vjc_Services") as Geometry;
            // For example, with levels R, P and C1 above the item (three, two and one up), the
            // title reads R : Project 'P' : C1, then the separator and Services.
            FrameTitle = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' : {3}", ((ProjectTreeItemViewModel)parentViewModel).Parent.Parent.Parent.Identifier, ProjectTextResources.Project, ((ProjectTreeItemViewModel)parentViewModel).Parent.Parent.Identifier, ((ProjectTreeItemViewModel)parentViewModel).Parent.Identifier + TextResources.PathSeparator + "Services");
        }
    }
}
