/*
 * Query that asks the domain for the external references of the target base template in the system
 * named by System.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetExternalReferences:Query<IList<Data.Entity>>
    {
    
        [DataMember]
        public string System { get; set; }

        #region Protected

        public override IList<Data.Entity> Handle()
        {
            // ToList materializes the domain's sequence into a concrete list.
            return Domain.GetExternalReferences(System, (BaseTemplate)Target).ToList();
        }

        #endregion
    }
   
}
