/*
 * Builds the catalog tree shown in the explorer from a catalog XML element, and turns the user's
 * checked choices back into a CatalogReply. The constructor passes the XML to LoadCatalog, which
 * reads contents, then templates, then the folder hierarchy. That order matters because references
 * in the hierarchy look up their template in the map that template loading fills. Templates and
 * contents are kept in ID-keyed dictionaries, so one view model stands for each ID however many
 * elements or dependency lists name it. Folder nodes report root selection back through
 * OnRootSelectionChanged, which resets the display flags and forwards the change to listeners of
 * OnRootNodeSelectionChanged.
 */
namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;

    using ClientEssentials.UIFramework;

    using FoundationEssentials.Reporting;

    using TemplatizationWorkArea.Resources.Converters;

    using Systems.ReportGeneration;

    public class CatalogViewModel : ViewModelBase
    {
        /// <summary>
        /// Signature of OnRootNodeSelectionChanged; enable is true when the root folder has just
        /// been selected and false when it has been deselected.
        /// </summary>
        public delegate void RootNodeSelectionChanged(object sender, bool enable);

        /// <summary>
        /// Raised only for the root folder, after the display flags have been updated, with this
        /// view model as sender.
        /// </summary>
        public event RootNodeSelectionChanged OnRootNodeSelectionChanged;

       /// <summary>
       /// Tracks the root folder's selection as last reported through OnRootSelectionChanged; the
       /// constructor starts it at false.
       /// </summary>
       public bool IsCatalogRootSelected { get; set; }

        #region Data Members

        /// <summary>
        /// Goes back to false whenever the root folder is deselected; the setter raises a change
        /// only when the value differs.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowChangeHistory
        {
            get
            {
                return this.showChangeHistory;
            }

            set
            {
                if (this.showChangeHistory != value)
                {
                    this.showChangeHistory = value;
                    this.RaiseViewModelPropertyChanged("ShowChangeHistory");
                }
            }
        }

        /// <summary>
        /// Starts as true from the constructor and is forced to false when the root folder is
        /// deselected; selecting the root again does not turn it back on.
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowUsedTemplates
        {
            get
            {
                return this.showUsedTemplates;
            }

            set
            {
                if (this.showUsedTemplates != value)
                {
                    this.showUsedTemplates = value;
                    this.RaiseViewModelPropertyChanged("ShowUsedTemplates");
                }
            }
        }

        /// <summary>
        /// Replaced as a whole by LoadCatalog; it holds one entry per Template element, so a
        /// repeated ID appears twice as the same object.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<CatalogBaseTemplateViewModel> BaseTemplates
        {
            get
            {
                return this.baseTemplates;
            }

            set
            {
                if (this.baseTemplates != value)
                {
                    this.baseTemplates = value;
                    this.RaiseViewModelPropertyChanged("BaseTemplates");
                }
            }
        }

        /// <summary>
        /// Flat list of every reference in the tree, in depth-first document order, filled while
        /// the hierarchy is built; GetCatalogReply reads its checked entries.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<CatalogReferenceViewModel> References
        {
            get
            {
                return this.references;
            }

            set
            {
                if (this.references != value)
                {
                    this.references = value;
                    this.RaiseViewModelPropertyChanged("References");
                }
            }
        }

        /// <summary>
        /// Read-only; no property change is raised when LoadCatalog swaps the backing list for a
        /// new one.
        /// </summary>
        public List<CatalogContentViewModel> Contents
        {
            get
            {
                return this.contents;
            }
        }

        /// <summary>
        /// Null until LoadHierarchy finds a root Folder; after that it holds only that root node.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<CatalogHierarchyViewModel> Items
        {
            get
            {
                return this.items;
            }

            set
            {
                if (this.items != value)
                {
                    this.items = value;
                    this.RaiseViewModelPropertyChanged("Items");
                }
            }
        }

        public bool CheckAll { get; set; }

        #endregion

        #region Private Members

        /// <summary>
        /// Mapa para BaseTemplates para agregar cada una una unica vez
        /// </summary>
        private readonly Dictionary<string, CatalogBaseTemplateViewModel> map = new Dictionary<string, CatalogBaseTemplateViewModel>();

        /// <summary>
        /// The map contents.
        /// </summary>
        private readonly Dictionary<string, CatalogContentViewModel> mapContents = new Dictionary<string, CatalogContentViewModel>();

        #endregion

         #region Properties

        /// <summary>
        /// The contents.
        /// </summary>
        private List<CatalogContentViewModel> contents = new List<CatalogContentViewModel>();


        /// <summary>
        /// The show change history.
        /// </summary>
        private bool showChangeHistory;

        /// <summary>
        /// The show used templates.
        /// </summary>
        private bool showUsedTemplates;

        /// <summary>
        /// The base templates.
        /// </summary>
        private ObservableCollection<CatalogBaseTemplateViewModel> baseTemplates;

        /// <summary>
        /// The references.
        /// </summary>
        private ObservableCollection<CatalogReferenceViewModel> references;

        /// <summary>
        /// The items.
        /// </summary>
        private ObservableCollection<CatalogHierarchyViewModel> items;

        #endregion

        #region Constructors

        /// <summary>
        /// References must exist before LoadCatalog runs, because building the hierarchy adds every
        /// reference to it.
        /// </summary>
        public CatalogViewModel(IViewFrame frame, XElement Catalog)
            : base(frame)
        {
            this.ShowChangeHistory = false;
            this.ShowUsedTemplates = true;
            this.IsCatalogRootSelected = false;
            this.References = new ObservableCollection<CatalogReferenceViewModel>();            
            this.LoadCatalog(Catalog);  
        }

        #endregion

        /// <summary>
        /// Get templates from Xml
        /// </summary>
        /// <param name="xmlCatalog"> the xml catalog. </param>
        /// <returns> Templates View Model </returns>
        private ObservableCollection<CatalogBaseTemplateViewModel> LoadTemplates(XElement xmlCatalog)
        {
            ObservableCollection<CatalogBaseTemplateViewModel> list = new ObservableCollection<CatalogBaseTemplateViewModel>();
            // Templates are read in document order from Templates/Template under the catalog. Each
            // element is resolved through the ID map, so placeholders created earlier for
            // dependencies are filled in rather than replaced.
            foreach (XElement item in xmlCatalog.XPathSelectElements(XCatalog.PathTemplates))
            {
                if (item != null)
                {
                    list.Add(this.CreateTemplateViewModel(item));
                }
            }

            return list;
        }

        /// <summary>
        /// vista de templateControl generator
        /// </summary>
        /// <param name="xmlElement">Elemento xml</param>
        /// <returns> base viewmodel. </returns>
        private CatalogBaseTemplateViewModel CreateTemplateViewModel(XElement xmlElement)
        {
            // A missing ID attribute yields an empty string, so all templates without one share a
            // single map entry.
            var id = XCatalog.GetAttributeValue(xmlElement, XCatalog.Id);
            CatalogBaseTemplateViewModel viewModel = null;
            // An ID may already be mapped because an earlier template named it as a dependency.
            // That placeholder is reused, so the dependent keeps pointing at the object filled in
            // here.
            if (this.map.ContainsKey(id))
            {
                viewModel = this.map[id];
            }
            else
            {
                viewModel = this.GenerateBaseTemplateViewModel();
                this.map.Add(id, viewModel);
            }

            // Every field is overwritten, so for a repeated ID the last element read wins; a
            // missing child element gives an empty string.
            viewModel.NameToShow = xmlElement.GetValue(XCatalog.Identifier);
            viewModel.Id = id;
            viewModel.Version = xmlElement.GetValue(XCatalog.Version);
            viewModel.Type = xmlElement.GetValue(XCatalog.Type);
            viewModel.SetClassName(xmlElement.GetValue(XCatalog.Class));
            viewModel.Description = xmlElement.TryGetValue(XCatalog.Description);
            viewModel.TemplateState = EnumConverter.GetState(xmlElement.TryGetValue(XCatalog.State)); // Se realizan las conversiones a los mismos enumerados
            viewModel.Used = xmlElement.GetValue(XCatalog.Used);
            var dependencies = xmlElement.TryGetValue(XCatalog.Dependencies);
            if (!string.IsNullOrEmpty(dependencies))
            {
                // Dependencies are split on commas with no trimming, so "B,C" yields keys B and C,
                // while "B, C" yields B and " C". An unknown ID gets a blank placeholder added to
                // the map, which a later Template element with that ID fills. Example: if A lists
                // "B,C" before B is parsed, B and C become blank entries, and when B's element is
                // read that same object receives its fields.
                foreach (var item in dependencies.Split(XCatalog.CollectionSeparator))
                {
                    CatalogBaseTemplateViewModel bir = null;
                    if (this.map.ContainsKey(item))
                    {
                        bir = this.map[item];
                    }
                    else
                    {
                        bir = this.GenerateBaseTemplateViewModel();
                        this.map.Add(item, bir);
                    }

                    viewModel.AddDependency(bir);
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Single place where template view models are created, each bound to this catalog.
        /// </summary>
        private CatalogBaseTemplateViewModel GenerateBaseTemplateViewModel()
        {
            return new CatalogBaseTemplateViewModel(this);
        }

        private void LoadHierarchy(XContainer catalog)
        {
            // The root folder is only the first Folder child of the catalog. GetGroupViewModel
            // does not accept a null element, so a catalog without a Folder child returns here
            // without building a hierarchy.
            var rootElement = catalog.Element(XCatalog.Folder);
            if (rootElement == null)
            {
                return;
            }

            var root = this.GetRootViewModel(rootElement);
            if (root == null)
            {
                return;
            }

            // The root starts expanded and checked, and Items is replaced by a new collection
            // holding only it.
            root.IsExpanded = true;
            root.IsChecked = true;
            this.Items = new ObservableCollection<CatalogHierarchyViewModel> { root };
        }

        /// <summary>
        /// The whole subtree is built first by GetGroupViewModel with no parent. The root is then
        /// marked, renamed to a fixed label in place of its Identifier, and subscribed for
        /// selection changes.
        /// </summary>
        private CatalogFolderViewModel GetRootViewModel(XElement xmlElement)
        {
            var sender = this.GetGroupViewModel(null, xmlElement);
            sender.IsRoot = true;
            sender.NameToShow = "Global Templates";
            sender.OnRootSelectionChanged += this.OnRootSelectionChanged;
            return sender;
        }

        /// <summary>
        /// Only a root folder sender is handled. Selecting it only sets IsCatalogRootSelected,
        /// while deselecting also turns off both display flags; either way the change is forwarded
        /// to OnRootNodeSelectionChanged.
        /// </summary>
        private void OnRootSelectionChanged(object sender, bool enable)
        {
            var element = sender as CatalogFolderViewModel;
            if (element != null)
            {
                if (element.IsRoot)
                {
                    if (enable)
                    {
                        this.IsCatalogRootSelected = true;
                    }
                    else
                    {
                        this.ShowChangeHistory = false;
                        this.ShowUsedTemplates = false;
                        this.IsCatalogRootSelected = false;
                    }

                    if (this.OnRootNodeSelectionChanged != null)
                    {
                        this.OnRootNodeSelectionChanged(this, enable);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively builds a folder. Its name comes from the Identifier child and its Id from
        /// the ID attribute (empty when absent), and it is attached to its parent before its own
        /// children are read. Under Children, each Folder element recurses, and every other element
        /// is taken as a template reference that is also appended to References.
        /// </summary>
        private CatalogFolderViewModel GetGroupViewModel(CatalogFolderViewModel parent, XElement xmlElement)
        {
            var viewModel = this.GenerateFolderViewModel(XCatalog.GetValue(xmlElement, XCatalog.Identifier));
            viewModel.Id = XCatalog.TryGetAttributeValue(xmlElement, XCatalog.Id);
            if(parent != null)
            {
                parent.AddItem(viewModel);
            }
            
            var children = xmlElement.Element(XCatalog.Children);
            if (children == null)
            {
                return viewModel;
            }

            foreach (var item in children.Elements())
            {
                if (item.Name == XCatalog.Folder)
                {
                    this.GetGroupViewModel(viewModel, item);
                }
                else
                {
                    var record = this.GetReferenceViewModel(viewModel, item);
                    this.References.Add(record);
                }
            }

            return viewModel;
        }

        private CatalogReferenceViewModel GetReferenceViewModel(CatalogFolderViewModel parent, XElement xmlElement)
        {
            // The Target element's text must already be a key in map, since the Dictionary indexer
            // throws KeyNotFoundException otherwise; this is why templates load before the
            // hierarchy. A target that was only named as a dependency resolves to its blank
            // placeholder.
            var reference = this.GenerateReferenceViewModel(this.map[XCatalog.GetValue(xmlElement, XCatalog.Target)], XCatalog.TryGetAttributeValue(xmlElement, XCatalog.Id));

            if (parent != null)
            {
                parent.AddItem(reference);
            }

            return reference;
        }

        /// <summary>
        /// Expands a node and its ancestors, walking up first so outer folders open before inner
        /// ones. It stops at the first node already expanded, taking that node's ancestors to be
        /// open too.
        /// </summary>
        private void ExpandHierarchy(CatalogHierarchyViewModel sender)
        {
            if (sender != null)
            {
                if (sender.IsExpanded)
                {
                    return;
                }

                if (sender.Parent != null)
                {
                    this.ExpandHierarchy(sender.Parent);
                }

                sender.IsExpanded = true;
            }
        }

        private CatalogReferenceViewModel GenerateReferenceViewModel(CatalogBaseTemplateViewModel sender, string id)
        {
            return new CatalogReferenceViewModel(sender, this) { Id = id };
        }

        private CatalogFolderViewModel GenerateFolderViewModel(string name)
        {
            return new CatalogFolderViewModel(this) { NameToShow = name };
        }

        /// <summary>
        /// Get Contents from Xml
        /// </summary>
        /// <param name="xmlCatalog"> The xml catalog. </param>
        /// <returns> Catalog View Model </returns>
        private List<CatalogContentViewModel> LoadContents(XNode xmlCatalog)
        {
            // Each Contents/Content element is mapped through CreateContentViewModel, so duplicate
            // IDs put the same instance in the list more than once.
            return xmlCatalog.XPathSelectElements(XCatalog.PathContents).Select(this.CreateContentViewModel).ToList();
        }

        private CatalogContentViewModel CreateContentViewModel(XElement xmlElement)
        {
            // Same ID reuse as for templates: a missing ID gives an empty key, and a repeated ID
            // has its Identifier and Version overwritten by the later element.
            var id = XCatalog.GetAttributeValue(xmlElement, XCatalog.Id);
            CatalogContentViewModel viewModel = null;
            if (this.mapContents.ContainsKey(id))
            {
                viewModel = this.mapContents[id];
            }
            else
            {
                viewModel = new CatalogContentViewModel();
                this.mapContents.Add(id, viewModel);
            }
            
            viewModel.Id = id;
            viewModel.Identifier = xmlElement.GetValue(XCatalog.Identifier);
            viewModel.Version = xmlElement.GetValue(XCatalog.Version);
            return viewModel;
        }

    
        /// <summary>
        /// A null catalog, or one with no child elements, leaves every collection as it was.
        /// Otherwise contents, templates and hierarchy load in that order. Neither map nor
        /// mapContents is cleared, so a second call reuses view models by ID, and References keeps
        /// the references added earlier.
        /// </summary>
        public void LoadCatalog(XElement catalog)
        {
            if (catalog != null)
            {
                if (!catalog.HasElements)
                {
                    return;
                }

                this.contents = this.LoadContents(catalog);
                this.BaseTemplates = this.LoadTemplates(catalog);
                this.LoadHierarchy(catalog);
            }
        }

        /// <summary>
        /// The get catalog reply.
        /// </summary>
        /// <returns>
        /// Catalog Reply
        /// </returns>
        public CatalogReply GetCatalogReply()
        {
            var reply = new CatalogReply();

            // Only the two display flags and the checked references are carried into the reply.
            reply.ShowChangeHistory = this.ShowChangeHistory;
            reply.ShowUsedTemplates = this.ShowUsedTemplates;
            reply.SelectedBaseTemplateRecords = new List<BaseTemplateRecord>();
            // Each checked reference becomes a record whose Location is its FullPath up to the
            // last slash. For a FullPath such as "Global Templates/Reports/Invoice", Location is
            // "Global Templates/Reports". A FullPath with no slash makes LastIndexOf return -1,
            // and Substring then throws ArgumentOutOfRangeException.
            foreach (var reference in this.References.Where(item => item.IsChecked))
            {
                var bir = new BaseTemplateRecord
                {
                    Identifier = reference.NameToShow,
                    Type = reference.Type,
                    Version = reference.Version,
                    State = reference.TemplateState,
                    Description = reference.Description,
                    Location = reference.FullPath.Substring(0, reference.FullPath.LastIndexOf("/", StringComparison.Ordinal)),
                    Used = reference.Used
                };
                reply.SelectedBaseTemplateRecords.Add(bir);
            }
            return reply;
        }
    }
}
