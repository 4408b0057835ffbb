/*
 * Serializable description of one tool: an id plus a string-to-string parameter map. Typed readers
 * turn the maxInstances and needElevate entries into values, and a multi-line text dump lists
 * every parameter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    /// <summary>
    /// Information for tool connector.
    /// This class is the common data contract for transferring data to components.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Info")]
    public class ToolInfo
    {
        public ToolInfo(string id)
        {
            ToolId = id;
            Parameters = new Dictionary<string, string>();
        }

        /// <summary>
        /// The copy gets its own dictionary, so adding or changing keys on it leaves origin
        /// untouched; VmInfo's copy constructor relies on this for each tool.
        /// </summary>
        public ToolInfo(ToolInfo origin)
        {
            ToolId = origin.ToolId;
            Parameters = new Dictionary<string, string>(origin.Parameters);
        }

        /// <summary>
        /// Applications identity
        /// </summary>
        [DataMember]
        public string ToolId { get; set; }

        /// <summary>
        /// Applications parameters
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Wcf")]
        public Dictionary<string, string> Parameters { get; set; }

        /// <summary>
        /// Returns the ToolId as string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ToolId;
        }

        #region Accessors

        public int MaxInstances
        {
            get
            {
                // A missing key gives 0; a non-numeric value makes int.Parse throw
                // FormatException.
                if (!Parameters.ContainsKey("maxInstances"))
                    return 0;
                return int.Parse(Parameters["maxInstances"], CultureInfo.InvariantCulture);
            }
        }

        public bool NeedElevate
        {
            get
            {
                // Both conditions are needed, e.g. maxInstances "2" with needElevate "ON" gives
                // true, while a missing or "0" maxInstances gives false whatever needElevate
                // holds.
                return MaxInstances > 0
                       && Parameters.ContainsKey("needElevate")
                       && Parameters["needElevate"].Equals("on", StringComparison.OrdinalIgnoreCase);
            }
        }
        #endregion

        /// <summary>
        /// Return detailed info
        /// </summary>
        /// <returns></returns>
        public string DetailedInfo()
        {
            string details = string.Empty;
            details += string.Format(CultureInfo.InvariantCulture, "Name: {0}\r\nParameters:\r\n", ToolId);
            details += string.Empty;
            // Each parameter goes on its own line with the key left-aligned in a 20-character
            // field, e.g. key maxInstances, value 2 gives two spaces, maxInstances, eight spaces
            // of padding, then ": 2".
            details = Parameters.Aggregate(details,
                (current, keyValuePair) => current + string.Format(CultureInfo.InvariantCulture, "  {0,-20}: {1}\r\n", keyValuePair.Key, keyValuePair.Value));
            return details;
        }
    }
}
