namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    #endregion

    /// <summary>
    /// The command arguments that support cases: drag and drop, drag and drop copy, cut and paste
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MoveArgs : CommandTriggerArgs
    {
        #region Properties

        /// <summary>
        /// Gets or sets the moved item.
        /// </summary>
        ///
        /// <value>
        /// The moved item.
        /// </value>
        ///
        [DataMember, SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Required for DataMember, initialized in the client")]
        public List<MoveOperationItem> MovedItem
        {
            // Every dragged, copied or pasted item is listed, so one command can move several.
            get;
            set;
        }

        #endregion
    }
}
