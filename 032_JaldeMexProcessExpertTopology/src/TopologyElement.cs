/*
 * Instance member that adds a serialized TemplateType string to InstanceMember. The internal
 * setter raises a TemplateType property change only when the string value differs, and Reload
 * copies TemplateType from another TopologyElement after the base reload.
 */
using JaldeMex.ProcessExpert.Instantiation;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
	[DataContract(Name = "TopologyElement", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class TopologyElement : InstanceMember, JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable
	{
		private string _templatetype;

		[DataMember(Name = "TemplateType")]
		public string TemplateType
		{
			get { return this._templatetype; }

			internal set
			{
				if (this._templatetype != value)
				{
					this._templatetype = value;
					OnPropertyChanged(new PropertyChangedEventArgs("TemplateType"));
				}
			}
		}

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			// A newValue that is null or not a TopologyElement is handled only by the base, and
			// TemplateType keeps its current value.
			var updatedObject = newValue as TopologyElement;

			if (updatedObject != null)
			{
				this.TemplateType = updatedObject.TemplateType;
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);		
		}

	}
}
