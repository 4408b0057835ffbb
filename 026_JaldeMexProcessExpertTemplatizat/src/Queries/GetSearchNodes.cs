using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Finds the nodes containing a specific template identifier.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSearchNodes : Query<IList<NodePath>>
    {
        /// <summary>
        /// Group to search in.
        /// </summary>
        [DataMember]
        public Group Aggregate { get; set; }

        /// <summary>
        /// Finds the nodes containing a specific template identifier.
        /// </summary>
        /// <returns>Node paths with the identifier used in the nodes.</returns>
        public override IList<NodePath> Handle()
        {
            // Target must be a string keyword; any other type throws on the cast.
            string keyword = (string)Target;
            // Searching from the root goes through SearchAll across the whole tree rather than the
            // group's own search.
            if (!(Aggregate is Root))
            {
                return Aggregate.Search(keyword);
            }
            else
            {
                return Root.SearchAll(keyword);
            } 
        }
    }
}
