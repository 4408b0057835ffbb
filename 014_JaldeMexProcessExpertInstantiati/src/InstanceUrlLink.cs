/*
 * Adds a Url string to a document link and raises PropertyChanged only when it changes. Reload
 * copies it from another InstanceUrlLink after the base fields, and the other overrides only
 * forward to the base.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public class InstanceUrlLink : InstanceDocumentLink
	{
		private string _url;

		[DataMember]
		public string Url
		{
			get
			{
				return _url;
			}
			internal set
			{
				// Comparison is by string value, so reassigning the same address text raises
				// nothing. The value is not checked for URL format.
				if (_url != value)
				{
					_url = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Url"));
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
			var instanceUrlLink = newValue as InstanceUrlLink;
			if (instanceUrlLink != null)
			{
				this.Url = instanceUrlLink.Url;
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
	} // class InstanceUrlLink
} // namespace JaldeMex.ProcessExpert.Instantiation
