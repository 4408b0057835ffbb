using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Returns an identifier that is not present in a template.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetNewIdentifier : Query<string>
    {
        /// <summary>
        /// Template to evaluate.
        /// </summary>
        [DataMember]
        public BaseTemplate Aggregate { get; set; }

        /// <summary>
        /// Initial text to start evaluating.
        /// </summary>
        [DataMember]
        public string Etymon { get; set; }

        /// <summary>
        /// Obtains the new identifier evaluating the etymon.
        /// </summary>
        /// <returns>A valid identifier based in the etymon.</returns>
        public override string Handle()
        {
            // The identifiers already held by the aggregate's elements are collected first, so the
            // generated name cannot clash with any of them; Aggregate must not be null.
            return Helper.GenerateIdentifier(Helper.Identifiers(Aggregate.Elements), Etymon);
        }
    }
}
