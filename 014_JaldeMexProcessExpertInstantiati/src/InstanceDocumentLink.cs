/*
 * Adds a template type name and a name to InstanceMember for link types such as InstanceCrDocument
 * and InstanceUrlLink, which derive from it. Both setters raise PropertyChanged only on change.
 * Reload copies both values after the member fields whenever the source is any
 * InstanceDocumentLink, so it also works across different subtypes.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public abstract class InstanceDocumentLink : InstanceMember
	{
		private string _templateTypeName;
		private string _name;

		[DataMember]
		public string TemplateTypeName
		{
			get
			{
				return _templateTypeName;
			}
			internal set
			{
				if (_templateTypeName != value)
				{
					_templateTypeName = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("TemplateTypeName"));
				}
			}
		}

		[DataMember]
		public string Name
		{
			get
			{
				return _name;
			}
			internal set
			{
				if (_name != value)
				{
					_name = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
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
			var instanceDocumentLink = newValue as InstanceDocumentLink;
			// Any document link subtype qualifies here. Reloading an InstanceUrlLink from an
			// InstanceCrDocument still copies these two names, while the Url stays as it was.
			if (instanceDocumentLink != null)
			{
				this.TemplateTypeName = instanceDocumentLink.TemplateTypeName;
				this.Name = instanceDocumentLink.Name;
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
	} // class InstanceDocumentLink
} // namespace JaldeMex.ProcessExpert.Instantiation
