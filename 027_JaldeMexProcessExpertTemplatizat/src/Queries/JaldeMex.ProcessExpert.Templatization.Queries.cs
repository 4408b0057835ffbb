/*
 * Declares the abstract query bases for templatization, all deriving from QueryInfo with fixed
 * data-contract names. QueryValue<T> is for value-type results. Query is the non-generic base, and
 * Query<T> narrows it to reference types. Each Execute throws until a concrete query overrides it.
 */
using System;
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

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	#region Query classes

	#region QueryValue_T classes
	/// <summary>
	/// The struct constraint keeps T to value types. The fixed contract name means every closed
	/// QueryValue&lt;T&gt; shares the name "QueryValue_T".
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries", Name = "QueryValue_T")]
	public abstract class QueryValue<T> : QueryInfo where T : struct
	{

		#region Constructors

		/// <exclude/>
		protected QueryValue()
		{

		}
		#endregion

		#region Methods

		/// <exclude/>
		public override Result Execute()
		{
			// A concrete value query that keeps this version throws NotImplementedException when
			// executed.
			throw new NotImplementedException("Not implemented");
		}

		#endregion
	}
	#endregion
	#region Query classes
	/// <summary>
	/// The non-generic root that Query&lt;T&gt; builds on.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries", Name = "Query")]
	public abstract class Query : QueryInfo
	{

		#region Constructors

		/// <exclude/>
		protected Query()
		{

		}
		#endregion

		#region Methods

		/// <exclude/>
		public override Result Execute()
		{
			// Same behaviour as the value query: execution throws unless overridden.
			throw new NotImplementedException("Not implemented");
		}

		#endregion
	}
	#endregion
	#region Query_T classes
	/// <summary>
	/// Adds only the reference-type constraint on T. It inherits the throwing Execute from Query,
	/// so any concrete subclass must supply its own.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries", Name = "Query_T")]
	public abstract class Query<T> : Query where T : class
	{

		#region Constructors

		/// <exclude/>
		protected Query()
		{

		}
		#endregion

	}
	#endregion

	#endregion

}
