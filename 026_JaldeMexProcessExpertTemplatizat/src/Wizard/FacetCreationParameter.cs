/*
 * Abstract serializable base with no members; its protected constructor lets only derived types
 * create instances.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Wizard")]
    public abstract class FacetCreationParameter
    {
        protected FacetCreationParameter()
        {

        }
    }
}
