/*
 * Query that casts its Target to Template and returns, for each attribute, the list of values
 * Domain reports; a Target of another type makes the cast throw InvalidCastException.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetAttributesValues : Query<IDictionary<Attribute, List<string>>>
    {
        public override IDictionary<Attribute, List<string>> Handle()
        {
            return Domain.GetAttributesValues((Template)Target);
        }
    }
}
