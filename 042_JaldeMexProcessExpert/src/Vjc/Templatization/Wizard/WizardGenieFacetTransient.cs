/*
 * Carries one genie facet chosen in the wizard as a data contract. CreateGenieFacet reads its
 * Identifier, Version, AssociatedGeniePath (library\genie), AssociatedGenie, EquipmentParameter,
 * ClusterParameter and ConfiguredVariableGroupElements; a null Version falls back to 1.0.0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Templatization.Source.Transient;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Wizard
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Wizard")]
	public class WizardGenieFacetTransient
	{
		[DataMember]
		public string Identifier { get; set; }

		[DataMember]
		public string AssociatedGenie { get; set; }

		[DataMember]
		public string AssociatedGeniePath { get; set; }

		[DataMember]
		public long ContentId { get; set; }

		[DataMember]
		public string LibraryName { get; set; }

		[DataMember]
		public string EquipmentParameter { get; set; }

		[DataMember]
		public string ClusterParameter { get; set; }

		[DataMember]
		public Version Version { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public IList<ConfiguredElementGroupInformation> ConfiguredVariableGroupElements { get; set; }
	}
}
