/*
 * Asks for a move, carrying the items to move as an untyped list, over the non-generic Command.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="Move", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class Move : Command
	{
        #region Properties

        /// <summary>
        /// Typed as List&lt;Object&gt;, so the serializer must be able to resolve every element's
        /// runtime type.
        /// </summary>
        [DataMember(Name = "SourceList")]
        public List<Object> SourceList { get; set; }

		#endregion
    }
}
