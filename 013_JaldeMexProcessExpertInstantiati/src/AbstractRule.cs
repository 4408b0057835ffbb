/*
 * Empty data-contract base that lets ParameterRule and RuleList share one FeedData list.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Runtime.Serialization;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public abstract class AbstractRule
    {
    }
}
