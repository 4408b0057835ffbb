/*
 * Represents one node in the templatizer tree. It holds child nodes in ItemsCollection and, when
 * built with a parent editor, a DetailCollection of entries for the detail pane. Selecting such a
 * node starts a one-time thumbnail query for the library it names within its parent's content. The
 * callback decodes each returned stream into a frozen bitmap, assigns it to the detail entry with
 * the same identifier, and marks wizard entries as symbols, which is the flag the detail
 * collection's drag code checks. The parent editor's IsLoadingDetail flag is set before the query
 * and cleared in the callback.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
	public class TemplatizerNodeViewModel : ViewModelBase, IContextualHelpProvider
	{
		private ObservableCollection<TemplatizerNodeViewModel> itemsCollection = new ObservableCollection<TemplatizerNodeViewModel>();
		private ObservableCollection<TemplatizerNodeViewModel> detailCollection;
		private TemplatizerNodeViewModel parentNode;
		private TemplatizerViewModel parentEditor;
		private string identifier;
		private ObservableCollection<GenieParameter> genieParameters;
		private GenieParameter selectedGenieParameter;
		private bool isExpanded;
		private bool isSelected;
		private BitmapSource imageSource;
		private Geometry iconPath;
		private bool isRoot;
		/// <summary>
		/// Set once thumbnails have been applied so that later selections skip the query; because
		/// it is protected, derived classes can read or reset it.
		/// </summary>
		protected bool ImagesLoaded;

		public bool IsRoot
		{
			get
			{
				return this.isRoot;
			}
			set
			{
				this.isRoot = value;
				this.RaiseViewModelPropertyChanged("IsRoot");
			}
		}

		public BaseTemplateEditorContext Context
		{
			get
			{
				// Throws InvalidCastException if the frame is not an IContextProvider, and yields
				// null if its context is not a BaseTemplateEditorContext.
				return ((IContextProvider)this.Frame).ContextInfo as BaseTemplateEditorContext;
			}
		}

		public TemplatizerNodeViewModel ParentNode
		{
			get
			{
				return this.parentNode;
			}
			set
			{
				this.parentNode = value;
				this.RaiseViewModelPropertyChanged("ParentNode");
			}
		}

		public TemplatizerViewModel ParentEditor
		{
			get
			{
				return this.parentEditor;
			}
			set
			{
				this.parentEditor = value;
				this.RaiseViewModelPropertyChanged("ParentEditor");
			}
		}

		public string Identifier
		{
			get
			{
				return this.identifier;
			}
			set
			{
				this.identifier = value;
				this.RaiseViewModelPropertyChanged("Identifier");
			}
		}

		public ObservableCollection<TemplatizerNodeViewModel> ItemsCollection
		{
			get
			{
				return this.itemsCollection;
			}
			set
			{
				this.itemsCollection = value;
				this.RaiseViewModelPropertyChanged("ItemsCollection");
			}
		}
		
		public ObservableCollection<TemplatizerNodeViewModel> DetailCollection
		{
			get
			{
				return this.detailCollection;
			}
			private set
			{
				this.detailCollection = value;
				this.RaiseViewModelPropertyChanged("DetailCollection");
			}
		}

		public bool IsExpanded
		{
			get
			{
				return this.isExpanded;
			}
			set
			{
				this.isExpanded = value;
				this.RaiseViewModelPropertyChanged("IsExpanded");
			}
		}

		public BitmapSource ImageSource
		{
			get
			{
				return this.imageSource;
			}
			set
			{
				this.imageSource = value;
				this.RaiseViewModelPropertyChanged("ImageSource");
			}
		}
		
		public Geometry IconPath
		{
			get
			{
				return this.iconPath;
			}
			set
			{
				this.iconPath = value;
				this.RaiseViewModelPropertyChanged("IconPath");
			}
		}

		public bool IsSelected
		{
			get
			{
				return this.isSelected;
			}
			set
			{
				this.isSelected = value;
				this.RaiseViewModelPropertyChanged("IsSelected");
				// Every assignment, including deselection, calls LoadThumbnails; its own guards
				// make the call do nothing unless the node is selected and still needs images.
				this.LoadThumbnails();
			}
		}

		[RaisePropertyChanged]
		public ObservableCollection<GenieParameter> GenieParameters
		{
			get
			{
				return this.genieParameters;
			}
			set
			{
				if (this.genieParameters != value)
				{
					this.genieParameters = value;
					this.RaiseViewModelPropertyChanged("GenieParameters");
				}
			}
		}

		[RaisePropertyChanged]
		public GenieParameter SelectedGenieParameter
		{
			get
			{
				return this.selectedGenieParameter;
			}
			set
			{
				if (this.selectedGenieParameter != value)
				{
					this.selectedGenieParameter = value;
					this.RaiseViewModelPropertyChanged("SelectedGenieParameter");
				}
			}
		}

		/// <summary>
		/// Builds a node for a repository content item without a DetailCollection, so thumbnail
		/// loading never runs for it.
		/// </summary>
		public TemplatizerNodeViewModel(Content model, IViewFrame frame)
			: base(model, frame)
		{
			this.Identifier = model.Identifier;
		}

		public TemplatizerNodeViewModel(TemplatizerNodeViewModel parentNode, string identifier, IViewFrame frame)
			: base(frame)
		{
			this.Identifier = identifier;
			this.ParentNode = parentNode;
		}

		/// <summary>
		/// Only this constructor creates DetailCollection, which makes the node eligible for
		/// thumbnail loading. ParentEditor is needed because LoadThumbnails and OnLoadThumbnails
		/// set its IsLoadingDetail.
		/// </summary>
		public TemplatizerNodeViewModel(TemplatizerNodeViewModel parentNode, string identifier, IViewFrame frame, TemplatizerViewModel parentEditor)
			: this(parentNode, identifier, frame)
		{
			this.ParentEditor = parentEditor;
			this.DetailCollection = new ObservableCollection<TemplatizerNodeViewModel>();
		}

		protected virtual void LoadThumbnails()
		{
			// Requires a selected node with detail entries whose images are not loaded yet. The
			// query content is the parent node's model, so the parent must wrap a Content, and the
			// library is this node's identifier.
			if (this.IsSelected && this.DetailCollection != null && this.DetailCollection.Count > 0 && !this.ImagesLoaded)
			{
				this.ParentEditor.IsLoadingDetail = true;
				this.Context?.Query<IDictionary<string, Stream>>(new GetLibraryThumbnails() { Content = (Content)this.ParentNode.Model, Library = this.Identifier }, this.OnLoadThumbnails);
			}
		}

		protected void OnLoadThumbnails(IDictionary<string, Stream> dictionary, params object[] e)
		{
			foreach (var item in this.DetailCollection)
			{
				// Entries without a matching key keep their current image and symbol flag.
				if (dictionary.ContainsKey(item.Identifier))
				{
					var ms = dictionary[item.Identifier];
					var bi = new BitmapImage();
					// OnLoad caching reads the whole stream during EndInit, so the stream can be
					// disposed right after. Freeze lets the bitmap be used from any thread.
					using (ms)
					{
						bi.BeginInit();
						bi.StreamSource = ms;
						bi.CacheOption = BitmapCacheOption.OnLoad;
						bi.EndInit();
						bi.Freeze();
					}

					item.ImageSource = bi;
					var wizardNodeViewModel = item as WizardTemplatizerNodeViewModel;
					if (wizardNodeViewModel != null)
					{
						// A thumbnail is what marks a wizard entry as a symbol, which lets it be
						// dragged from the detail collection.
						wizardNodeViewModel.IsSymbol = true;
					}
				}
			}

			this.ParentEditor.IsLoadingDetail = false;
			this.ImagesLoaded = true;
		}

		public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return new HelpContext("GT.SelectGenie");
		}

		public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return true;
		}
	}
}
