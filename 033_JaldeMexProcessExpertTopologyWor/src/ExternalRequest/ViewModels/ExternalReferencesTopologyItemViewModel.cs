using System;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.ExternalRequest.ViewModels
{
    /// <summary>
    /// ExternalReferencesTopologyItemViewModel class
    /// </summary>
    public class ExternalReferencesTopologyItemViewModel : ExternalReferencesItemViewModel
    {
        /// <summary>
        /// Gets TopologyInstance entity.
        /// </summary>
        public TopologyInstance Model
        {
            // The cast assumes the base model is always a TopologyInstance, as the creator
            // supplies.
            get { return (TopologyInstance)base.Model; }
        }

        /// <summary>
        /// Gets the description to show.
        /// </summary>
        /// <value>The description to show.</value>
        public override string NameToShow
        {
            get
            {
                // The item is listed by the instance identifier.
                return Model.Identifier;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalReferencesTopologyItemViewModel"/> class.
        /// </summary>
        /// <param name="instance">Object representation of topology instance entity.</param>
        /// <param name="viewFrame">View frame.</param>
        public ExternalReferencesTopologyItemViewModel(TopologyInstance instance, IViewFrame viewFrame)
            : base(instance, viewFrame)
        {
        }
    }
}
