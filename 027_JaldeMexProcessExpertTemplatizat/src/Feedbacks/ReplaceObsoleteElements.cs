/*
 * Defines a feedback request that carries a list of Binding objects and a block identifier string,
 * both serialized by name. The class holds data only; both members are plain accessors over
 * private fields.
 */
namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationUtils.Facets;
    using JaldeMex.ProcessExpert.PeSystems.Commons;
    using JaldeMex.ProcessExpert.Templatization.Feedbacks;
    using JaldeMex.ProcessExpert.Templatization.Transient;

    [DataContract( Name = "ReplaceObsoleteElements", Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks" )]
    public class ReplaceObsoleteElements : FeedbackRequest
    {
        /// <summary>
        /// Has no initializer, so it stays null until assigned. Consumers must handle both a null
        /// list and an empty one.
        /// </summary>
        private List<Binding> _obsoletebindings;

        /// <summary>
        /// Plain string with no format rule enforced here; null is allowed.
        /// </summary>
        private string _blockidentifier;

        [DataMember(Name = "ObsoleteBindings")]
        public List<Binding> ObsoleteBindings
        {
            get { return _obsoletebindings; }
            set { _obsoletebindings = value; }
        }

        [DataMember(Name = "BlockIdentifier")]
        public string BlockIdentifier
        {
            get { return _blockidentifier; }
            set { _blockidentifier = value; }
        }
    }
}
