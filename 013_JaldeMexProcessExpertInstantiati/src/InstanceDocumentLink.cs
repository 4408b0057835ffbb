/*
 * Abstract base for document links on an instance. The constructor copies the template type name
 * from the link element's parent reference type. SyncValues copies the link name from the solver
 * item. Subclasses extend SyncValues with their own fields and call this version first. The
 * private setters record a change only when the value differs.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    [Persistible]
    public abstract class InstanceDocumentLink : InstanceMember
    {
        [Persistent]
        private string _templateTypeName;
        [Persistent]
        private string _name;

        protected InstanceDocumentLink(SolverItem item, Instance instance) : base(item, instance)
        {
            // The item must be a DocumentLinkElement whose Parent is a ReferenceType; otherwise
            // one of these casts throws.
            var documentLinkElement = (DocumentLinkElement)item;
            TemplateTypeName = ((ReferenceType)documentLinkElement.Parent).TemplateType;
        }
        
        [Persistent]
        [DataMember]
        public string TemplateTypeName
        {
            get { return _templateTypeName; }
            private set
            {
                if (_templateTypeName != value)
                {
                    var oldValue = _templateTypeName;
                    _templateTypeName = value;
                    OnModified("TemplateTypeName", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string Name
        {
            get { return _name; }
            private set
            {
                if (_name != value)
                {
                    var oldValue = _name;
                    _name = value;
                    OnModified("Name", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        /// <summary>
        /// Virtual so subclasses can add fields. Name comes from the element's name parameter as a
        /// string.
        /// </summary>
        public virtual void SyncValues(SolverItem item)
        {
            var instance = (DocumentLinkElement)item;
            Name = instance.NameParameter.GetStringValue();
        }
    }
}
