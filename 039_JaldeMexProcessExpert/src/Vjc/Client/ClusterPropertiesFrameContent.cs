/*
 * Keeps a cluster's properties frame titled after the cluster's current identifier. The
 * constructor builds the title from the model and subscribes to the model's PropertyChanged event,
 * and OnClusterPropertiesChanged rebuilds it on each rename. CleanUpmanagedResources removes that
 * subscription before the base cleanup runs.
 */
using System.ComponentModel;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;

using Vjc = JaldeMex.ProcessExpert.Vjc;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class ClusterPropertiesFrameContent : PropertiesFrameContent
    {
        public ClusterPropertiesFrameContent(ClusterViewModel viewModel)
            : base(viewModel)
        {
            this.clusterViewModel = viewModel;

            // The constructor sets only PropertiesTitle, and Title is first written by the handler
            // after a rename.
            this.PropertiesTitle = string.Format(System.Globalization.CultureInfo.CurrentCulture, TextResources.LabelPropertiesWithParam, ((Cluster)viewModel.Model).Identifier);
            ((Cluster)viewModel.Model).PropertyChanged += this.OnClusterPropertiesChanged;
        }

        void OnClusterPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change whose property name is exactly "Identifier" is handled, and all other
            // property changes are ignored.
            if (e.PropertyName == "Identifier")
            {
                this.PropertiesTitle = string.Format(System.Globalization.CultureInfo.CurrentCulture, TextResources.LabelPropertiesWithParam, ((Cluster)this.clusterViewModel.Model).Identifier);
                // For example, renaming the cluster to "C2" formats PropertiesTitle with "C2" and
                // sets Title to "C2".
                this.Title = ((Cluster)this.clusterViewModel.Model).Identifier;
            }
        }

        /// <summary>
        /// Method to clean up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            ((Cluster)this.clusterViewModel.Model).PropertyChanged -= this.OnClusterPropertiesChanged;
            // The handler is detached above, so later renames no longer reach this instance.
            base.CleanUpmanagedResources();
        }

        private ClusterViewModel clusterViewModel;
    }
}
