/*
 * Presents a container row in the assignment editor's containers pane, with a fixed icon, a path
 * made from the owning project's and the cluster's identifiers, and no rename, drop or delete. The
 * constructor takes the cluster from the TagParentContext and the project from the pane's Project.
 * It then subscribes one handler to the PropertyChanged event of both objects, so the path follows
 * an identifier change on either. CleanUpmanagedResources removes both subscriptions.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.Utilities;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Queries;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands.Yoke;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Viewmodels;
using JaldeMex.ProcessExpert.ProjectWorkArea.Work.Visitor;
using JaldeMex.ProcessExpert.Instantiation.Queries;
using Instntresources = JaldeMex.ProcessExpert.InstantiationWorkArea.Resources;
using Projresources = JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Vjc.Client.Source.Editors.AssignmentEditor.Viewmodels;
using JaldeMex.ProcessExpert.ProjectWorkArea.Model;
using JaldeMex.ProcessExpert.StandardResult.Model;
using JaldeMex.ProcessExpert.Project.DataContracts;
using ContextResource = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Resources;
using Cluster = JaldeMex.ProcessExpert.Vjc.Project.Cluster;

namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    public class EventsViewModel : AEContainerViewModelBase
    {
        #region Fields

        private readonly Cluster cluster;
        private readonly ProcessExpert.Project.Project project; 

        #endregion

        #region Constructor

        public EventsViewModel(Container container, SupervisionContainersPaneViewModel containersPaneViewModel, TagParentContext context, IViewFrame viewFrame)
            : base(containersPaneViewModel, container, viewFrame)
        {
            // The context must carry a non-null Cluster, because its events are subscribed a few
            // lines below.
            this.cluster = context.Cluster;
            this.project = containersPaneViewModel.Project;
            IconResourceKey = "Vjc_Tags";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            // The same handler serves both sources; it re-reads both identifiers, so it need not
            // know which object raised the event.
            this.project.PropertyChanged += OnProjectPropertiesChanged;
            this.cluster.PropertyChanged += OnProjectPropertiesChanged;
            // For example, project "P1" and cluster "C2" give the path ".\P1\C2".
            this.FullPath = @".\" + this.project.Identifier + @"\" + this.cluster.Identifier;
            this.IsInternalOrderVisible = true;
        }

        /// <summary>
        /// Only an "Identifier" change rebuilds the path; every other property change is ignored.
        /// </summary>
        public void OnProjectPropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Identifier")
            {
                this.FullPath = @".\" + this.project.Identifier + @"\" + this.cluster.Identifier;
            }
        }
        #endregion

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            // The project and cluster hold this handler through their events, so without these
            // removals a cleaned-up view model would stay reachable and keep updating FullPath.
            this.project.PropertyChanged -= OnProjectPropertiesChanged;
            this.cluster.PropertyChanged -= OnProjectPropertiesChanged;
        }

        #region AE Container View Model Base overrides

        /// <summary>
        /// These three overrides switch off editing actions for this container: both rename flags
        /// are false, facet-item drops are refused, and the delete option is hidden and disabled.
        /// </summary>
        public override Tuple<bool, bool> CanRename()
        {
            return new Tuple<bool, bool>(false, false);
        }

        public override bool CanDropFacetItems()
        {
            return false;
        }

        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData { IsVisible = false, CanDelete = false };
        } 
        #endregion
    }
}
