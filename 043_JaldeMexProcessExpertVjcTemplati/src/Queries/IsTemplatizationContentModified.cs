using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    /// <summary>
    /// Query to check whether user has modified any templatization content
    /// </summary>
    [DataContract(Name = "IsTemplatizationContentModified", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class IsTemplatizationContentModified:QueryInfo
    {
    }
}
