/*
 * Query asking the domain for the update catalog XML of the target base template. Target must be a
 * BaseTemplate, or the cast throws.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetUpdateTemplateCatalog : Query<XElement>
    {
        public override XElement Handle()
        {
            return Domain.GetUpdateTemplateCatalog((BaseTemplate)Target);
        }
    }
}
