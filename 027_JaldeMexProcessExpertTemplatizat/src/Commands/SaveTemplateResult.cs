/*
 * Plain data contract returned for saves, holding the saved BaseTemplate and a list of groups;
 * SaveTemplate uses it as its type argument.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="SaveTemplateResult", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class SaveTemplateResult
	{
        #region Properties

        [DataMember(Name = "BaseTemplate")]
		public BaseTemplate BaseTemplate { get; set; }

        /// <summary>
        /// Holds Group values, whereas SaveTemplate sends its locations as Entity values.
        /// </summary>
        [DataMember(Name = "Locations")]
        public List<Group> Locations { get; set; }

		#endregion
    }
}
