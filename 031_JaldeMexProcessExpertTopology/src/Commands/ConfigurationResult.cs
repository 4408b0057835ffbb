/*
 * Command result that also collects warning strings and grouped configuration errors, and
 * serializes both as data members. AppendDetails merges another result's warnings and error groups
 * into this one, so several results can be combined into one.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class ConfigurationResult : Result
    {
        public ConfigurationResult()
        {
            this.WarningDetails = new List<string>();
            this.ErrorResults = new List<ConfigurationErrorMessage>();
        }

        [DataMember]
        public IList<string> WarningDetails { get; private set; }

        [DataMember]
        public IList<ConfigurationErrorMessage> ErrorResults { get; private set; }

        /// <summary>
        /// Only the two lists are merged. IsSuccess and the other Result members of the argument
        /// are not copied.
        /// </summary>
        public void AppendDetails(ConfigurationResult result)
        {
            this.WarningDetails.AddRange(result.WarningDetails);
            if (result.ErrorResults.Any())
            {
                this.ErrorResults.AddRange(result.ErrorResults);
            }
        }

        public void AddWarningDetails(string message)
        {
            this.WarningDetails.Add(message);
        }

        /// <summary>
        /// Groups are appended as given, so two groups with the same ErrorType stay as separate
        /// entries.
        /// </summary>
        public void AddErrorResults(ConfigurationErrorMessage result)
        {
            this.ErrorResults.Add(result);
        }
    }
}
