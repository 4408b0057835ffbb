/*
 * Turns a topology instance entity into an item in the external references view.
 * CreateItemViewModel casts the sender and gets the topology category for the instance's system
 * from the host. It then wraps the instance in an item view model that uses the category's frame,
 * adds the item to the category and returns it. The two static GraphicDesign values are shared by
 * every creator and assigned to the category and item on each call.
 */
using System;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.ExternalRequest.ViewModels
{
    /// <summary>
    /// Definition of the ExternalReferenceTopologyCreator class 
    /// </summary>
    public class ExternalReferenceTopologyCreator : TemplatizationWorkArea.ExternalReferenceCreator
    {
        // Components GraphicDesign
        private static readonly GraphicDesign TopologyViewDesign = new GraphicDesign(typeof(ExternalReferenceCategoryViewModel), typeof(ExternalReferenceCategoryViewModel), "IxTopology");
        /// <summary>
        /// Design for each topology instance item, while TopologyViewDesign above is applied to the
        /// category that holds them.
        /// </summary>
        private static readonly GraphicDesign TopologyInstanceViewDesign = new GraphicDesign(typeof(ExternalReferencesTopologyItemViewModel), typeof(ExternalReferencesTopologyItemViewModel), "IxTwsxUsage");

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalReferenceTopologyCreator" /> class.
        /// </summary>
        /// <param name="knownType">The known type.</param>
        public ExternalReferenceTopologyCreator(Type knownType)
            : base(knownType)
        {
        }

        /// <summary>
        /// Creates the item view model.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="host">The host.</param>
        /// <returns>ExternalReferencesItemViewModel.</returns>
        public override ExternalReferencesItemViewModel CreateItemViewModel(Entity sender, IViewFrame frame, ExternalReferencesSystemViewModel host)
        {
            // The cast throws InvalidCastException if the sender is not a TopologyInstance.
            var inst = (TopologyInstance)sender;

            // The category is requested by the localized title, the system from the instance's UId
            // and the "Topology" string.
            ExternalReferenceCategoryViewModel categoryViewModel = host.GetOrCreate(TopologyTextResources.TopologyInstances, inst.UId.System, "Topology");

            // The item takes the category's frame, not the frame passed to this method.
            var itemviewmodel = new ExternalReferencesTopologyItemViewModel(inst, categoryViewModel.Frame) { GraphicDesign = TopologyInstanceViewDesign };
            // Reassigned on every call, but always with the same static design.
            categoryViewModel.GraphicDesign = TopologyViewDesign;
            categoryViewModel.AddItem(itemviewmodel);
            // The returned item is the same object just added to the category.
            return itemviewmodel;
        }
    }
}
