/*
 * Reports whether a device or its physical resources are referenced from other domains through
 * mappings. It runs FetchCrossDomainUsage once for each physical resource, stopping at the first
 * one whose usage descriptions include "Communication Mapping", and then once for the device
 * itself, looking for "Hardware Mapping". Both flags start false and stay false when the matching
 * fetch fails.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Returns CheckCommunicationAndHardwareMapping.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class CheckCommunicationAndHardwareMapping : QueryInfo
    {
        /// <summary>
        /// Executes the query.
        /// </summary>
        /// <returns>
        /// The query result.
        /// </returns>
        public override Result Execute()
        {
            ResultObject<CheckCommunicationHardwareMappingResult> result = new ResultObject<CheckCommunicationHardwareMappingResult>();
            result.Result = new CheckCommunicationHardwareMappingResult();
            // Target must be a Device, or this cast throws.
            var device = (Device)this.Target;

           // Check is communication mapping is present in physical resource
            foreach (PhysicalResource physicalResource in device.PhysicalResources)
            {
               QueryInfo fetchResourceDetails = new FetchCrossDomainUsage();
               fetchResourceDetails.Target = physicalResource;
               Result fetchResourceResult = fetchResourceDetails.Execute();
               // A failed fetch for one resource is skipped, and the loop moves on to the next
               // resource.
               if (fetchResourceResult.IsSuccess)
               {
                  // Each returned entity is cast to UsageContainer, and repeated descriptions are
                  // collapsed before the text match.
                  var usageList = ((ResultObjectList<Entity>)fetchResourceResult).Result.Select(x => ((UsageContainer)x).UsageDescription).Distinct();
                  if (usageList.Contains("Communication Mapping"))
                  {
                     result.Result.HasCommunicationMapping = true;
                     // One match settles the flag, so the remaining resources are not queried.
                     break;
                  }
               }
            }

          // Chck is hardware mapping is present in device
            QueryInfo fetch = new FetchCrossDomainUsage();
            fetch.Target = device;

            // The device-level fetch runs even when a communication mapping was already found, so
            // the two flags are set independently.
            Result modificationResult = fetch.Execute();
            if (modificationResult.IsSuccess)
            {
              var usageList = ((ResultObjectList<Entity>)modificationResult).Result.Select(x => ((UsageContainer)x).UsageDescription).Distinct();
              if (usageList.Contains("Hardware Mapping"))
              {
                result.Result.HasHardwareMapping = true;
              }
            }
            return result;
        }
    }
}
