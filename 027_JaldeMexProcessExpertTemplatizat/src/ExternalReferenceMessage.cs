/*
 * A serializable notification payload, derived from NotificationItemBase, that carries a system
 * name, a Used flag and a template key. Unlike the model types in this namespace, its properties
 * have public setters with no change notification, so any code may fill or change them directly.
 */
using System;
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "ExternalReferenceMessage", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public class ExternalReferenceMessage : NotificationItemBase
    {
        private string _system;
        [DataMember(Name = "System")]
        public String System
        {
            get { return _system; }
            set { _system = value; }
        }

        private bool _used;
        [DataMember(Name = "Used")]
        public bool Used
        {
            get { return _used; }
            set { _used = value; }
        }

        /// <summary>
        /// Stored as a long, the same key type the template classes pass to their relationship
        /// updates.
        /// </summary>
        private long _templatekey;
        [DataMember(Name = "TemplateKey")]
        public long TemplateKey
        {
            get { return _templatekey; }
            set { _templatekey = value; }
        }
    }
}
