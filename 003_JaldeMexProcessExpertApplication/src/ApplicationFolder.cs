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
	/// What is a Application folder.
	/// </summary>
	[DataContract(Name="ApplicationFolder", Namespace="JaldeMex.ProcessExpert.Application")]
	public class ApplicationFolder : Folder, IPastable
	{
		/// <summary>
		/// Gets and sets the graphicallocation.
		/// </summary>
		[DataMember(Name="GraphicalLocation", EmitDefaultValue=true)]
		public int GraphicalLocation
		{
			get
			{
				return this._graphicallocation;
			}
			internal set
			{
				// The change event fires only when the value actually differs, so setting the same
				// location again raises nothing.
				if ((this._graphicallocation != value))
				{
					this._graphicallocation = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("GraphicalLocation"));
				}
			}
		}
		int _graphicallocation = default(int);

		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
			// Only the base queue is flushed because this class adds no reference collections of
			// its own.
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
			// The base state is copied first; GraphicalLocation is applied afterwards only when
			// newValue is an ApplicationFolder.
			base.Reload(newValue);
			ApplicationFolder newapplicationfolder = newValue as ApplicationFolder;
			// A null or differently typed newValue leaves GraphicalLocation unchanged and does not
			// throw.
			if (newapplicationfolder != null)
			{
				this.GraphicalLocation = newapplicationfolder.GraphicalLocation;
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
