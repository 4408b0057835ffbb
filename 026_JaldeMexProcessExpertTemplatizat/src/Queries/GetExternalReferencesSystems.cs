/*
 * Query returning the names of the systems that have external references for the target base
 * template. Target must be a BaseTemplate.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetExternalReferencesSystems : Query<IList<string>>
    {
         #region Protected

        public override IList<string> Handle()
        {
            return Domain.GetExternalReferencesSystems((BaseTemplate)Target);
        }

        #endregion

    }
}
