/*
 * Adds one string Value to BaseEntity and raises PropertyChanged when it changes. Reload copies
 * Value from another FolderParameter after the base fields, and the other overrides only forward
 * to the base.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public class FolderParameter : BaseEntity
	{
		private string _value;

		[DataMember]
		public string Value
		{
			get
			{
				return _value;
			}
			internal set
			{
				if (_value != value)
				{
					_value = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Value"));
				}
			}
		}

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			// Call the base Reload
			base.Reload(newValue);

			// Set the properties for this instance
			var folderParameter = newValue as FolderParameter;
			// A source of any other type, or null, leaves Value as it was, while BaseEntity may
			// still have copied its shared fields.
			if (folderParameter != null)
			{
				this.Value = folderParameter.Value;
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
	} // class FolderParameter
} // namespace JaldeMex.ProcessExpert.Instantiation
