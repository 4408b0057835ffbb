#region using directives
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
#pragma warning restore 1591

#endregion

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// Used by UpdateElementSelectionSourceCommand.  The ApplicationTreeView client will issue the command
    /// but supply the Path in UpdateArgs, hence adding it to an internal command update argument class. 
    ///  
    /// Internal Use Only
    /// 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class UpdateElementSelectionArgs : UpdateArgs
    {
        /// <summary>
        /// Gets or sets the selection Path
        /// </summary>
        /// <value>
        /// The selection Path
        /// </value>
        [DataMember]
        public string Path { get; set; }
    }
}
