using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Security;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.ServiceContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Logging;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Instantiation;
namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// What is a Identifier parameter.
	/// </summary>
	[DataContract(Name="IdentifierParameter", Namespace="JaldeMex.ProcessExpert.Application")]
	public class IdentifierParameter : InstanceMember
	{
		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
			// This class adds no state, so each override here only forwards to InstanceMember.
			base.FlushEventsQueue();
		}

		/// <summary>
		/// Reloads with newValues.
		/// </summary>
		/// <param name="newValue">The new value to update with.</param>
		/// <remarks>
		/// Reloads with newValues.
		/// </remarks>
		public override void Reload(object newValue)
		{
			// There are no extra fields to copy, so the reload is entirely the base behaviour.
			base.Reload(newValue);
		}

		/// <summary>
		/// Call only by a service.
		/// </summary>
		/// <remarks>
		/// Call only by a service.
		/// </remarks>
		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <summary>
		/// Updates the one-to-one relationship named 'relationship' with the related object.
		/// </summary>
		/// <param name="relationship">Name of the relationship to update.</param>
		/// <param name="relatedObjectId">Key of the related object with which to create a relationship.</param>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
