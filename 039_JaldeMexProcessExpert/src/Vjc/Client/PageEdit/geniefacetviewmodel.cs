/*
 * Wraps an instance facet as a tree item that shows a genie, splitting the facet template's
 * identifier on '/' into catalog, library and genie names and using them to fetch a PNG thumbnail
 * from the content repository. The split runs once, on first use of any name property, and the
 * thumbnail is loaded on the first read of Thumbnail and then cached.
 */
using System;
using System.Linq;
using System.IO;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Templatization;

using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
    public class GenieFacetViewModel : TreeItemViewModel
	{
		private readonly Lazy<string[]> genieType;

		private ImageSource thumbnail;

		public override System.ComponentModel.ICollectionView VisibleChildren
		{
			get
			{
				return null;
			}
		}

		internal InstanceFacet Facet
		{
			get { return (InstanceFacet) Model; }
		}

		public bool IsGenie
		{
			get  { return (Facet.Template is Genie);  }
		}

		public ImageSource Thumbnail
		{
			get { return thumbnail ?? (thumbnail = GetThumbnail());  }
		}

		private string IconLocation
		{
			get 
			{
				// The icon is looked up as resources/Library/Genie.png, relative to the key of the
				// template's first shared content; First throws if the template has no shared
				// contents.
				var path = Path.Combine("resources", Library, Genie + ".png");
				var key = Facet.Template.SharedContents.First().Content.Key;
				string database = Facet.Template.Database;
				return RepositoryCache.Access.RelativePath(database, key, path);				
			}
		}

		public string Catalog
		{
			get 
			{
				return genieType.Value[0];
			}
		}

		public string Library
		{
			get
			{
				return genieType.Value[1];
			}			
		}

		public string Genie
		{
			get 
			{
				return genieType.Value[2];
			}			
		}
		
		public GenieFacetViewModel(object model, IViewFrame frame)
			: base(model, frame)
		{
			genieType = new Lazy<string[]>(() => { 
				string[] parts = ((InstanceFacet) model).Template.Identifier.Split('/');

				// An identifier with fewer than three parts yields an array of three nulls, so the
				// name properties return null instead of throwing; for example "a/b" gives nulls,
				// while "a/b/c/d" gives Catalog a, Library b, Genie c.
				return parts.Length > 2 ? parts : new string[3];
			});
		}

		private ImageSource GetThumbnail()
		{
			using (var stream = ClientContext.Instance.Host.FileTransferClient.GetStream("$ContentRepository", IconLocation))
			{
				// OnLoad reads all pixels now, so the stream can be closed when the using block
				// ends; the frozen frame can then be shared across threads.
				BitmapDecoder decoder = new PngBitmapDecoder(stream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
				var frame = decoder.Frames[0];
				frame.Freeze();
				return frame;
			}
		}
	}
}
