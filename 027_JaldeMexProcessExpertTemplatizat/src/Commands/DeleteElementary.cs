/*
 * Asks to delete an elementary, carrying it together with a Port, over the non-generic Command.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="DeleteElementary", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class DeleteElementary : Command
	{
        #region Properties

        /// <summary>
        /// Null when unset; the serializer leaves absent members at their default.
        /// </summary>
        [DataMember(Name="Port")]
        public Port Port { get; set; }

        /// <summary>
        /// The elementary to remove, sent alongside the port above.
        /// </summary>
        [DataMember(Name = "Elementary")]
        public Elementary Elementary { get; set; }

		#endregion
    }
}
