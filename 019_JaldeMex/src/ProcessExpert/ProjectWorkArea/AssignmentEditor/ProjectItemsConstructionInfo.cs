/*
 * Carries project information as extra state passed along when a view model is constructed.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
	using ClientEssentials.UIFramework;

	using Interfaces;

	public class ProjectItemsConstructionInfo : ViewModelExtraConstructionStateInfo
	{
		public IProjectInformation ProjectInformation { get; set; }
	}
}
