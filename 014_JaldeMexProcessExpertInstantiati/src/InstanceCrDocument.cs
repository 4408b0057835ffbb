/*
 * Extends a document link with a path, a page number and a bookmark, each raising PropertyChanged
 * only when its value changes. Reload copies the three values from another InstanceCrDocument
 * after the link and member fields. The other overrides only forward to the base.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public class InstanceCrDocument : InstanceDocumentLink
	{
		private string _path;
		/// <summary>
		/// The page number is kept as a string, so this class applies no numeric range or format
		/// check to it.
		/// </summary>
		private string _pageNumber;
		private string _bookmark;

		[DataMember]
		public string Path
		{
			get
			{
				return _path;
			}
			internal set
			{
				if (_path != value)
				{
					_path = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Path"));
				}
			}
		}

		[DataMember]
		public string PageNumber
		{
			get
			{
				return _pageNumber;
			}
			internal set
			{
				if (_pageNumber != value)
				{
					_pageNumber = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("PageNumber"));
				}
			}
		}

		[DataMember]
		public string Bookmark
		{
			get
			{
				return _bookmark;
			}
			internal set
			{
				if (_bookmark != value)
				{
					_bookmark = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Bookmark"));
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
			var instanceCrDocument = newValue as InstanceCrDocument;
			// A source of another link type, such as InstanceUrlLink, leaves these three fields
			// untouched, while the base classes still copy their shared fields.
			if (instanceCrDocument != null)
			{
				this.Path = instanceCrDocument.Path;
				this.PageNumber = instanceCrDocument.PageNumber;
				this.Bookmark = instanceCrDocument.Bookmark;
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
	} // class InstanceCrDocument
} // namespace JaldeMex.ProcessExpert.Instantiation
