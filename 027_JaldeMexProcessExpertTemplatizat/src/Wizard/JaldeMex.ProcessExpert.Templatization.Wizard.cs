using System.Runtime.Serialization;
using System.Diagnostics.Contracts;
using JaldeMex.ProcessExpert.PeSystems;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Repository.Queries;
using JaldeMex.ProcessExpert.Repository.Checksums;
using JaldeMex.ProcessExpert.Repository.Utilities;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime;
using JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using System.ServiceModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Statistics;
using JaldeMex.ProcessExpert.FoundationEssentials.Transactions;
using JaldeMex.ProcessExpert.Core.Enums.Properties;
using System.Collections.Concurrent;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Technology.Utilities;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.PeSystems.Security;
using JaldeMex.ProcessExpert.Repository.Utilities.VersionChecksums;
using JaldeMex.ProcessExpert.Support;
using JaldeMex.ProcessExpert.Technology.Facets.Modifications;
using JaldeMex.ProcessExpert.FoundationEssentials.Exposures;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries.Filters;
using JaldeMex.ProcessExpert.Technology.Facets;
using JaldeMex.ProcessExpert.Technology.Facets.Constraints;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries.Projections;

namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
	#region FacetCreationParameters classes
	/// <summary>
	/// Container for the facet-specific information during facet creation.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Wizard", Name = "FacetCreationParameter")]
	public abstract class FacetCreationParameter
	{
		#region Constructors

		/// <exclude/>
		protected FacetCreationParameter()
		{

		}
		#endregion

	}
	#endregion
}
