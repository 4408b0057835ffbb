using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers
{
    /// <summary>
    /// Data Genie Facet Holder
    /// </summary>
    public class DataGenieFacetHolder
    {
        /// <summary>
        /// Value of the instance key
        /// </summary>
        public long InstanceKey { get; private set; }

        /// <summary>
        /// List of Data Project facets
        /// </summary>
        public List<SupervisionProjectFacet> DataProjectFacets { get; set; }

        /// <summary>
        /// List of Genie Project facets
        /// </summary>
        public List<SupervisionProjectFacet> GenieProjectFacets { get; set; }

        /// <summary>
        /// constructor for Data and Genie facet holder
        /// </summary>
        /// <param name="instanceKey"> instance key value</param>
        public DataGenieFacetHolder(long instanceKey)
        {
            InstanceKey = instanceKey;
            DataProjectFacets = new List<SupervisionProjectFacet>();
            GenieProjectFacets = new List<SupervisionProjectFacet>();
        }

        /// <summary>
        /// Post updates: Add to list of DataProjectFacets
        /// </summary>
        /// <param name="dataProjectFacets"></param>
        public void AddDataProjectFacets(IList<SupervisionProjectFacet> dataProjectFacets)
        {            
            // Facets already held are not added again, but duplicates inside the incoming list are
            // kept when the holder is empty. Except also removes duplicates within the incoming
            // list. Equality is SupervisionProjectFacet's Equals.
            if (DataProjectFacets.Any())
            {
                var resultDataProfectFacet = dataProjectFacets.Except(DataProjectFacets);
                DataProjectFacets.AddRange(resultDataProfectFacet);
            }
            else
            {
                DataProjectFacets.AddRange(dataProjectFacets);
            }
        }

        /// <summary>
        /// Post updates: Add to list of GenieProjectFacets
        /// </summary>
        /// <param name="genieProjectFacets"></param>
        public void AddGenieProjectFacets(IList<SupervisionProjectFacet> genieProjectFacets)
        {            
            // Same merge rule as AddDataProjectFacets, applied to the genie list.
            if (GenieProjectFacets.Any())
            {
                var resultGenieProjectFacet = genieProjectFacets.Except(GenieProjectFacets);
                GenieProjectFacets.AddRange(resultGenieProjectFacet);
            }
            else
            {
                GenieProjectFacets.AddRange(genieProjectFacets);
            }
        }        
    }
}
