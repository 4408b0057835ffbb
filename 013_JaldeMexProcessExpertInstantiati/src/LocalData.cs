/*
 * Local content for instantiation, persistable and data-contract serializable, with no members of
 * its own.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class LocalData : LocalContent
    {

    }
}
