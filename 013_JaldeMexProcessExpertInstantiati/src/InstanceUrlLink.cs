/*
 * Instance-side URL link. It keeps the URL string read from the solver element's path parameter
 * when SyncValues runs, after the base class syncs the name.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Instantiation
{

     [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class InstanceUrlLink : InstanceDocumentLink
    {
        [Persistent] 
        private string _url;

        public InstanceUrlLink(SolverItem item, Instance instance)
            : base(item, instance)
        {
            
        }

        [Persistent]
        [DataMember]
        public string Url
        {
            get { return _url; }
            private set
            {
                if (_url != value)
                {
                    var oldValue = _url;
                    _url = value;
                    OnModified("Url", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        public override void SyncValues(SolverItem item)
        {
            base.SyncValues(item);
            // The item must be a UrlElement, or this cast throws.
            var instance = (UrlElement)item;
           // The URL is taken from the path parameter, the same source the document link uses for
           // its path.
           Url = instance.PathParameter.GetStringValue();
        }
    }
}
