using System.Windows;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views.DeploymentExecution
{
    /// <summary>
    /// Interaction logic for StopAndDeploy.xaml
    /// </summary>
    public sealed partial class StopAndDeploy
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StopAndDeploy" /> class.
        /// </summary>
        public StopAndDeploy()
        {
            this.InitializeComponent();
            // Focus starts on Cancel so an accidental Enter does not stop the running system and
            // deploy.
            this.CancelButton.Focus();
        }
    }
}
