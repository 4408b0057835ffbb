/*
 * Base for multitarget commands over a virtualized list, carrying the selection as serialized
 * data: an all-selected flag plus lists of excluded and filtered keys.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// Declares no Execute, CanExecute or Initialize, leaving them, and how the three members
    /// combine, to subclasses. Neither list is initialized here, so both are null until set or
    /// deserialized.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class VirtualizedItemSelectionCommand : StaticMultitargetCommand
    {
        /// <summary>
        /// Indicates if all items can be selected.
        /// </summary>
        [DataMember]
        public bool AllItemsSelected { get; set; }

        /// <summary>
        /// List of entity Ids, to identify which entities are excluded from selection.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember")]
        public List<long> ExcludedItemKeys { get; set; }

        /// <summary>
        /// List of entity Ids, to identify which entities are allowed for selection.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember")]
        public List<long> FilteredItemKeys { get; set; }
    }
}
