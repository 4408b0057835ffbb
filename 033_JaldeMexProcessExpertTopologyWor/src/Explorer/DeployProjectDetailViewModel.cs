using Telerik.Windows.Controls;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// One detail row comparing the selected project value with the values deployed on role A and
    /// role B.
    /// </summary>
    public class DeployProjectDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// Gets or sets Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets DeployedProjectValue
        /// </summary>
        public string DeployedProjectValue { get; set; }

        /// <summary>
        /// Gets or sets DeployedProjectValueRoleB
        /// </summary>
        public string DeployedProjectValueRoleB { get; set; }

        /// <summary>
        /// Gets or sets SelectedProjectValue
        /// </summary>
        public string SelectedProjectValue { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeployProjectDetailViewModel" /> class
        /// </summary>
        /// <param name="showStandbyDeployInfoNotApplicable">flag to indicate whether or not to show standby deploy info as not applicable</param>
        /// <param name="name">Name as string</param>
        /// <param name="selectedProjectValue">Selected project value as string</param>
        /// <param name="deployedProjectValue">Deployed project value of A as string</param>
        /// <param name="deployedProjectValueRoleB">Deployed project value of B as string</param>
        public DeployProjectDetailViewModel(
            bool showStandbyDeployInfoNotApplicable,
            string name,
            string selectedProjectValue,
            string deployedProjectValue,
            string deployedProjectValueRoleB)
        {
            this.Name = name;
            this.SelectedProjectValue = selectedProjectValue;
            this.DeployedProjectValue = deployedProjectValue;
            // When standby deploy info does not apply, the role B value passed in is ignored and
            // the not-applicable text is shown in its place.
            this.DeployedProjectValueRoleB = showStandbyDeployInfoNotApplicable ? TopologyTextResources.NotApplicable : deployedProjectValueRoleB;
        }
    }
}
