using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Callenix.Topology
{
    /// <summary>
    /// What changed in a supervision executable since its last deployment (or that the next one is
    /// full), as the executable publishes it to the supervision services it is mapped to.
    /// </summary>
    public class IncrementalDeployData
    {
        public bool FullDeploy { get; set; }

        public IDictionary<long, string> DeletedPages { get; set; }

        public IDictionary<long, string> ModifiedPages { get; set; }

        public IList<string> DeletedFacets { get; set; }

        public IList<string> ModifiedFacets { get; set; }

        public IList<long> ModifiedDataFacets { get; set; }

        public IList<string> DeletedFiles { get; set; }

        public IList<string> ModifiedFiles { get; set; }
    }
}
