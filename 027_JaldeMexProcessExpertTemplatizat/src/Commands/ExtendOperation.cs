using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    /// <summary>
    /// Accessor method to the Extend operation of S88 table.
    /// </summary>
	[DataContract(Name="ExtendOperation", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class ExtendOperation : Command
	{
        #region Properties

        /// <summary>
        /// Command Attributes.
        /// </summary>
        [DataMember(Name="NumberExtensions")]
        public int NumberExtensions { get; set; }

		#endregion
    }
}
