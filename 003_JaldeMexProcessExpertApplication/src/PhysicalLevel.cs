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
	/// Represents the physical level for user settings.
	/// </summary>
	[DataContract(Name="PhysicalLevel", Namespace="JaldeMex.ProcessExpert.Application")]
	public class PhysicalLevel : Entity
	{
		/// <summary>
		/// Gets and sets the physicalmodellevel.
		/// </summary>
		[DataMember(Name="PhysicalModelLevel", EmitDefaultValue=true)]
		public PhysicalModelLevel PhysicalModelLevel
		{
			get
			{
				return this._physicalmodellevel;
			}
			internal set
			{
				// The change event fires only when the enum value differs.
				if ((this._physicalmodellevel != value))
				{
					this._physicalmodellevel = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PhysicalModelLevel"));
				}
			}
		}
		PhysicalModelLevel _physicalmodellevel = default(PhysicalModelLevel);

		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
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
			// The base state is reloaded first. The level is applied only when newValue is a
			// PhysicalLevel.
			base.Reload(newValue);
			PhysicalLevel newphysicallevel = newValue as PhysicalLevel;
			if (newphysicallevel != null)
			{
				this.PhysicalModelLevel = newphysicallevel.PhysicalModelLevel;
			}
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
