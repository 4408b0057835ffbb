#pragma warning disable 1591

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization; 
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Represents command argument during update multiple value/state
    /// 
    /// Internal use only
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class UpdateMultipleArgs : UpdateArgs
    {

        /// <summary>
        /// Gets or sets the update arguments.
        /// </summary>
        /// <value>
        /// The update arguements.
        /// </value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<UpdateArgs> UpdateArguments { get; set; }
    }
}
