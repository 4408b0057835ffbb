/*
 * Carries a feedback request, derived from FeedbackRequest, that bundles a list of DeployContainer
 * objects under the wire name ModifiedSections together with one ServiceHandler. Both go through
 * data-contract serialization in the namespace given by the attribute.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology.Feedback
{
    [DataContract(Name = "ImportSectionFeedback", Namespace = "JaldeMex.ProcessExpert.Topology.Feedback")]
    public class ImportSectionFeedback : FeedbackRequest
    {
        /// <summary>
        /// Stays null until assigned, because nothing here creates an empty list.
        /// </summary>
        private List<Transient.DeployContainer> _modifiedsections;
        private ServiceHandler _servicehandler;

        [DataMember(Name = "ModifiedSections")]
        public List<JaldeMex.ProcessExpert.Topology.Transient.DeployContainer> ModifiedSections
        {
            get { return this._modifiedsections; }
            set { this._modifiedsections = value; }
        }
        [DataMember(Name = "ServiceHandler")]
        public ServiceHandler ServiceHandler
        {
            get { return this._servicehandler; }
            set { this._servicehandler = value; }
        }

    }
}
