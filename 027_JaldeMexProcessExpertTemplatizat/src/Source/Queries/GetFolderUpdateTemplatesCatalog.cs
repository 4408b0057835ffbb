namespace JaldeMex.ProcessExpert.Templatization.Source.Queries
{
	using System.Xml.Linq;
	using JaldeMex.ProcessExpert.ApplicationServer.Basis.SBK;
	using JaldeMex.ProcessExpert.CachingBase.PluginCaching;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationUtils;
	using JaldeMex.ProcessExpert.FoundationUtils.Facets;
	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using JaldeMex.ProcessExpert.PeSystems.Commons.PluginCache;
	using JaldeMex.ProcessExpert.Resources;
	using JaldeMex.ProcessExpert.Security.Authorization;
	using JaldeMex.ProcessExpert.Source.Facets.Management.MetaData;
	using JaldeMex.ProcessExpert.Source.Facets.Strategy;
	using JaldeMex.ProcessExpert.Templatization.Facets;
	using JaldeMex.ProcessExpert.Templatization.Queries;
	using JaldeMex.ProcessExpert.Templatization.Source;
	using JaldeMex.ProcessExpert.Xml;
	using System.Runtime.Serialization;

	/// <summary>
	/// Defines a query returning an XElement whose one input is whether subfolders are included,
	/// serialized as IncludeSubFolders.
	/// </summary>
	[DataContract( Name = "GetFolderUpdateTemplatesCatalog", Namespace = "JaldeMex.ProcessExpert.Templatization.Source.Queries" )]
	public class GetFolderUpdateTemplatesCatalog : Query<XElement>
	{
		/// <summary>
		/// Starts false, so a request that never sets the flag, or incoming data that lacks the
		/// member, reads as false.
		/// </summary>
		private bool _includesubfolders;

		/// <summary>
		/// The member name IncludeSubFolders must match across both ends of the exchange; renaming
		/// it silently turns the flag back to its false default.
		/// </summary>
		[DataMember(Name="IncludeSubFolders")]
		public bool IncludeSubFolders
		{
			get { return _includesubfolders; }
			set { _includesubfolders = value; }
		}
	}
}
