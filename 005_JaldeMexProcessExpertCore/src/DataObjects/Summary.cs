/*
 * Serializable collector of error, warning and informatory message lists plus an embedded warning
 * count. The constructor starts every list empty so the Add methods can append at once. Because
 * the lists have public setters, callers can also replace them, and each Add method then appends
 * to whichever list is current.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Namespace="JaldeMex.ProcessExpert.Core.DataObjects")]
    public class Summary
    {
        public Summary()
        {
            ErrorMessages = new List<string>();
            WarningMessages = new List<string>();
            InformatoryMessages = new List<string>();
        }
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<string> ErrorMessages { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        [DataMember]
        public IList<string> WarningMessages { get; set; }

        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<string> InformatoryMessages { get; set; }

        /// <summary>
        /// Set directly by callers; the Add methods never change it, so it is not derived from
        /// WarningMessages.
        /// </summary>
        [DataMember]
        public int EmbeddedWarningCount { get; set; }

        /// <summary>
        /// Adds the informatory messages.
        /// </summary>
        /// <param name="messages">The messages.</param>
        public void AddInformatoryMessages(List<string> messages)
        {
            // No deduplication or filtering happens here; the batch goes straight to AddRange on
            // the current InformatoryMessages list.
            this.InformatoryMessages.AddRange(messages);
        }

        /// <summary>
        /// Adds the warning messages.
        /// </summary>
        /// <param name="warnings">The warnings.</param>
        public void AddWarningMessages(List<string> warnings)
        {
            // Same as the informatory case, but the batch goes to the current WarningMessages
            // list, and EmbeddedWarningCount is left untouched.
            this.WarningMessages.AddRange(warnings);
        }

        /// <summary>
        /// Adds the error messages.
        /// </summary>
        /// <param name="errors">The errors.</param>
        public void AddErrorMessages(List<string> errors)
        {
            // The batch goes to the current ErrorMessages list unchanged, with no deduplication.
            this.ErrorMessages.AddRange(errors);
        }
    }
}
