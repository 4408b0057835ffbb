/*
 * Declares a serializable entity with four lifecycle overrides that only forward their arguments
 * to the Entity base. Because the contract sets IsReference to true, an instance reached along
 * several paths keeps one identity when serialized instead of being written out as copies.
 */
namespace JaldeMex.ProcessExpert.Templatization.Extensions
{
	using Data;
	using Resources;
	using System.Runtime.Serialization;
	using CachingBase;
	using JaldeMex.ProcessExpert.Systems.ReportGeneration;

	/// <summary>
	/// Report class for GlobalTemplateReport
	/// </summary>
	[DataContract( IsReference = true, Name = "GlobalTemplateReportData", Namespace = "JaldeMex.ProcessExpert.Templatization.Extensions" )]
	public class GlobalTemplateReportData : Entity, IGlobalTemplateReportData, ICachable
	{
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <summary>
		/// Passes the relationship name and related id through unchanged; any handling of unknown
		/// names or ids lies in the base.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
