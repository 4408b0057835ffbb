/*
 * Feedback request that carries a serializable list of obsolete bindings.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;


namespace JaldeMex.ProcessExpert.Templatization.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Transient")]
    public class ObsoleteBindingInformation : FeedbackRequest
    {
        [DataMember]
        public List<ObsoleteBinding> ObsoleteBindings { get; set; }

        public ObsoleteBindingInformation(object sender) : base(sender)
        {
            ObsoleteBindings = new List<ObsoleteBinding>();
        }

        /// <summary>
        /// This constructor leaves ObsoleteBindings null, so the list must be assigned before
        /// anything is added; only the sender constructor creates an empty list.
        /// </summary>
        public ObsoleteBindingInformation()
        {

        }
    }
}
