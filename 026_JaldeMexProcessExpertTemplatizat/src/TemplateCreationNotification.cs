/*
 * Carries a template session ID, a warning text and a template action to clients as a serializable
 * notification built on NotificationItemBase.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// The namespace is part of the serialized contract name, so the serializer and clients must
    /// use the same value; only the DataMember-marked properties are serialized.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class TemplateCreationNotification : NotificationItemBase
    {
        /// <summary>
        /// Tempalte session
        /// </summary>
        [DataMember]
        public Guid SessionID { get; set; }

        /// <summary>
        /// Warning
        /// </summary>
        [DataMember]
        public string Warning { get; set; }

        /// <summary>
        /// Template action
        /// </summary>
        [DataMember]
        public TemplateAction Action { get; set; }

    }
}
