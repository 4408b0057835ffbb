/*
 * Declares a query returning LockDetails that adds no inputs of its own. The File alias names the
 * Source facets File type, not System.IO.File.
 */
namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.Data;
	using JaldeMex.ProcessExpert.FoundationUtils.Facets;
	using JaldeMex.ProcessExpert.PeSystems.Commons;
	using File = JaldeMex.ProcessExpert.Source.Facets.File;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract( Name = "IsTemplateLockedForEditing", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
    public class IsTemplateLockedForEditing : Query<LockDetails>
    {
    }
}
