using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    /// <summary>
    /// Reads hotfix entries from the 32-bit and 64-bit registry locations and returns their names
    /// and descriptions. The results are not sorted.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class HotFixNameDescriptionQuery : QueryInfo
    {
        /// <summary>
        /// Calculate hot fix details.
        /// </summary>
        /// <param name="registryKey">Registry key.</param>
        /// <param name="hotFixKey">Registry hot fix key.</param>
        /// <param name="serverHotFixDetails">Server hot fix details (name and description).</param>
        private static void CalculateHotFixDetails(RegistryKey registryKey, string hotFixKey, IList<ServerHotFixDetails> serverHotFixDetails)
        {
            // A missing key adds nothing, so on a system without one of the two locations the
            // other is still read.
            if (registryKey == null)
            {
                return;
            }
            string applicationName = BrandingResourceMapper.ProductNameForHotfix;
            string[] registryValueNames = registryKey.GetValueNames();

            // Indexes the array returned by GetValueNames by ValueCount, which is read again on
            // each pass. If values change in between, the two can disagree.
            for (int count = 0; count < registryKey.ValueCount; count++)
            {
                // Hotfix name are formated as {ProductDisplayName} Version {currentVersion} HOTFIX{number}
                if (CultureInfo.InvariantCulture.CompareInfo.IsPrefix(registryValueNames[count], applicationName, CompareOptions.IgnoreCase))
                {
                    var serverHotFixDetailsObject = new ServerHotFixDetails
                    {
                        Name = registryValueNames[count],
                        Description = Registry.GetValue(hotFixKey, registryValueNames[count], null).ToString()
                    };

                    serverHotFixDetails.Add(serverHotFixDetailsObject);
                }
            }
        }

        /// <summary>
        /// Executes current query.
        /// </summary>
        /// <returns>Result containing enumeration of hot fix details.</returns>
        public override Result Execute()
        {
            var serverHotFixDetails = new List<ServerHotFixDetails>();

            // Gets the hot fix description  
            string hotFixKey = Constants.HotFixKey;
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(Constants.HotFixRegistryKey);
            CalculateHotFixDetails(registryKey, hotFixKey, serverHotFixDetails);

            //// For 64 bit
            hotFixKey = Constants.HotFixKey64Bit;
            RegistryKey registryKey64 = Registry.LocalMachine.OpenSubKey(Constants.RegistryKey64Bit);
            CalculateHotFixDetails(registryKey64, hotFixKey, serverHotFixDetails);

            // Both branches return the same result; the registryKey64 check does not change the
            // outcome.
            if (registryKey64 == null)
            {
                return new ResultObject<IList<ServerHotFixDetails>>() { IsSuccess = true, Result = serverHotFixDetails };
            }

            // The sorting is done at client side itself
            return new ResultObject<IList<ServerHotFixDetails>>() { IsSuccess = true, Result = serverHotFixDetails };
        }
    }
}
