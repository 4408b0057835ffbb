/*
 * Builds a checkable tree of catalog templates from catalog XML and writes the user's selection
 * back out as catalog XML. LoadCatalog reads the Contents and Templates sections on its first
 * successful call only, and rebuilds the Folder hierarchy on every call. While the tree is built,
 * each generated item is matched against the entities passed to the constructor, and matched items
 * are checked and have their folders expanded. Templates and contents are kept in maps keyed by
 * ID, so dependency and content links resolve to shared instances even when one is named before
 * its own element. GenerateCatalog serializes the checked templates, the checked hierarchy and the
 * contents those templates use, passes the XML to an overridable hook, and then refreshes the menu
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.BaseLib.Client;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DomainServices;
using JaldeMex.ProcessExpert.FoundationEssentials.Settings;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Identity.BaseElements;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CatalogViewModel : ViewModelBaseWithContext
    {
        #region Private fields

        /// <summary>
        /// Set after the first catalog with elements is loaded, so later LoadCatalog calls reuse
        /// the existing templates and contents and rebuild only the hierarchy.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Template view models keyed by the template ID attribute. An entry can be created first
        /// as an empty placeholder, when another template lists it as a dependency, and is filled
        /// in later when its own element is read.
        /// </summary>
        private readonly Dictionary<string, CatalogBaseTemplateViewModel> map = new Dictionary<string, CatalogBaseTemplateViewModel>();
        /// <summary>
        /// Content view models keyed by content ID. It must be filled before templates are read,
        /// because templates look up their private and shared contents here.
        /// </summary>
        private readonly Dictionary<string, CatalogContentViewModel> mapContents = new Dictionary<string, CatalogContentViewModel>();
        private List<CatalogContentViewModel> contents = new List<CatalogContentViewModel>();
        private readonly FreezableObservableCollection<CatalogHierarchyViewModel> obsoleteItems = new FreezableObservableCollection<CatalogHierarchyViewModel>();
        private readonly FreezableObservableCollection<CatalogBaseTemplateViewModel> obsoleteTemplates = new FreezableObservableCollection<CatalogBaseTemplateViewModel>();
        private string signatureConflictFormat;
        private List<IContextMenuCommand> menuCommands;
        private ObservableCollection<CatalogBaseTemplateViewModel> templates;
        private ObservableCollection<CatalogHierarchyViewModel> items;
        private RelayCommand<object> generateCatalogCommand;
        /// <summary>
        /// Items selected during the last hierarchy build. Not to be confused with the Targets
        /// property, which holds the entities still waiting for a match.
        /// </summary>
        private readonly List<CatalogItemViewModel> targets = new List<CatalogItemViewModel>();

        #endregion

        #region Constructor

        public CatalogViewModel(List<Entity> sender, IViewFrame frame)
            : base(frame)
        {
            // Target is the first entity, or null for a null or empty list. OnCatalogItemGenerated
            // matches references by their template ID only when Target is a BaseTemplate.
            Target = (sender != null) ? sender.FirstOrDefault() : null;
            // The caller's list itself is stored, not a copy, so the removals made in
            // OnCatalogItemGenerated are visible to the caller.
            Targets = sender;
            InitializeCatalog();
            GenerateCatalogCommand = new RelayCommand<object>(GenerateCatalog);
            // Keeps the tail of the conflict message, from its last ')' to the end. For example,
            // "x (y) z" gives ") z". AppendTooltip keeps only the child messages that contain this
            // tail.
            signatureConflictFormat = Strings.MsgxImportxTemplatexConflict.Substring(Strings.MsgxImportxTemplatexConflict.LastIndexOf(')'));
        }

        #endregion

        #region Properties

        protected Entity Target { get; private set; }

        protected string RootName { get;  set; }

        protected List<Entity> Targets { get; private set; }

        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands
        {
            get
            {
                return menuCommands;
            }
            set
            {
                if (menuCommands != value)
                {
                    menuCommands = value;
                    RaiseViewModelPropertyChanged("MenuCommands");
                }
            }
        }

        /// <summary>
        /// Returns the list currently held. It is replaced as a whole on the first load, so a
        /// reference taken earlier goes stale.
        /// </summary>
        protected List<CatalogContentViewModel> Contents
        {
            get
            {
                return contents;
            }
        }

        [RaisePropertyChanged]
        public ObservableCollection<CatalogBaseTemplateViewModel> BaseTemplates
        {
            get
            {
                return templates;
            }
            set
            {
                if (templates != value)
                {
                    templates = value;
                    RaiseViewModelPropertyChanged("BaseTemplates");
                }
            }
        }

        public FreezableObservableCollection<CatalogBaseTemplateViewModel> ObsoleteTemplates
        {
            get
            {
                return obsoleteTemplates;
            }
        }

        public FreezableObservableCollection<CatalogHierarchyViewModel> ObsoleteItems
        {
            get
            {
                return obsoleteItems;
            }
        }

        [RaisePropertyChanged]
        public ObservableCollection<CatalogHierarchyViewModel> Items
        {
            get
            {
                return items;
            }
            set
            {
                if (items != value)
                {
                    items = value;
                    RaiseViewModelPropertyChanged("Items");
                }
            }
        }

        private CatalogBaseTemplateViewModel selected;

        [RaisePropertyChanged]
        public CatalogBaseTemplateViewModel Selected
        {
            get 
            { 
                return selected; 
            }
            private set 
            {
                if (selected != value)
                {
                    selected = value;
                    RaiseViewModelPropertyChanged("Selected");
                }
            }
        }

        [RaisePropertyChanged]
        public RelayCommand<object> GenerateCatalogCommand
        {
            get
            {
                return generateCatalogCommand;
            }
            set
            {
                if (generateCatalogCommand != value)
                {
                    generateCatalogCommand = value;
                    RaiseViewModelPropertyChanged("GenerateCatalogCommand");
                }
            }
        }

        /// <summary>
        /// When true, OnCatalogItemGenerated selects every generated item, whether or not it
        /// matches an entity.
        /// </summary>
        public bool CheckAll { get; protected set; }

        public bool AllowChangeLocations { get { return !CheckAll; } }

        #endregion

        #region Private methods

        #region Initialization

        private void InitializeCatalog()
        {
            GetOriginalCatalog();
        }

        #endregion

        #region Command handling

        /// <summary>
        /// Selected has a private setter, so this is the only way other catalog view models can
        /// change it.
        /// </summary>
        internal void Select(CatalogBaseTemplateViewModel sender)
        {
            Selected = sender;
        }

        #endregion

        #region Catalog treatment

        /// <summary>
        /// Returns at once for a catalog with no child elements, so an empty catalog leaves all
        /// state unchanged.
        /// </summary>
        protected virtual void LoadCatalog(XElement catalog, object[] args)
        {
            if (!catalog.HasElements)
            {
                return;
            }
            if (!isLoaded)
            {
                // Contents must be loaded before templates, because CreateTemplateViewModel links
                // PrivateContent and SharedContents through mapContents.
                contents = LoadContents(catalog);
                BaseTemplates = LoadTemplates(catalog);
                isLoaded = true;
            }
            // Cleared before LoadHierarchy, because building the tree refills it through
            // OnCatalogItemGenerated.
            targets.Clear();
            LoadHierarchy(catalog);
            // Checks only the matched folders and references when there are any; otherwise it
            // checks the root collection, which holds just the root folder.
            var referencesToCheck = (targets.OfType<CatalogHierarchyViewModel>().Any()) ? targets.OfType<CatalogHierarchyViewModel>() : Items;
            if (referencesToCheck == null) { return; }
            // Materialized once, so the checks below run on a fixed set.
            var hierarchyViewModels = referencesToCheck as CatalogHierarchyViewModel[] ?? referencesToCheck.ToArray();
            foreach (var childViewModel in hierarchyViewModels)
            {
                childViewModel.CheckByUser(true, new object[0]);
                // A reference is expanded through its parent folder, so the folder that shows it
                // is opened along with every ancestor.
                ExpandHierarchy(childViewModel is CatalogReferenceViewModel ? childViewModel.Parent : childViewModel);
            }
            // When every reference in the whole tree is checked, all templates are checked too,
            // including those without a reference.
            if (AreAllReferencesChecked(Items)) { BaseTemplates.ForEach(i => i.IsChecked = true); }
        }

        /// <summary>
        /// Walks the tree recursively. A folder passes only when all references below it are
        /// checked, so an empty collection or a folder with no references counts as fully checked.
        /// </summary>
        private static bool AreAllReferencesChecked(IEnumerable<CatalogHierarchyViewModel> collection)
        {
            foreach (var element in collection)
            {
                var item = element as CatalogReferenceViewModel;
                if (item != null && !item.IsChecked) { return false; }

                var folder = element as CatalogFolderViewModel;
                if (folder != null && !AreAllReferencesChecked(folder.Items)) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Runs once for each reference, and once for each folder that has a Children element,
        /// right after it is created. It records the item in targets when it matches an entity, or
        /// always when CheckAll is set.
        /// </summary>
        private void OnCatalogItemGenerated(CatalogItemViewModel sender)
        {
            if (!CheckAll)
            {
                if (sender.Id == null || Targets == null || Targets.Count == 0)
                { return; }
            }
            Entity targeted;
            if (Target is BaseTemplate)
            {
                var reference = sender as CatalogReferenceViewModel;
                // Entity IDs are compared as invariant-culture strings. A reference is matched
                // through the ID of its base template, and a folder through its own ID.
                targeted = (reference != null) ? Targets.FirstOrDefault(t => t.UId.Id.ToString(CultureInfo.InvariantCulture) == reference.BaseTemplate.Id) :
                    Targets.FirstOrDefault(t => t.UId.Id.ToString(CultureInfo.InvariantCulture) == sender.Id);
            }
            else
            {
                targeted = Targets.FirstOrDefault(t => t.UId.Id.ToString(CultureInfo.InvariantCulture) == sender.Id);
            }
            if (targeted == null && !CheckAll)
            { return; }
            targets.Add(sender);
            // Removing the matched entity lets it select only one item. For example, with two
            // references to the same template, the first reference is selected and the second
            // finds no match, unless CheckAll is set.
            if (!Targets.Contains(targeted))
            { return; }
            Targets.Remove(targeted);
        }

        #endregion

        #region Catalog manager

        protected virtual void GenerateCatalog(object args)
        {OnCatalogGenerated(GetDefinedCatalog());UpdateCommands();}
        protected virtual void OnCatalogGenerated(XElement catalog)
        {
        }

        #endregion

        #region Catalog Hierarchy

        protected virtual void UpdateCatalogHierarchy(XElement catalog)
        {
            UpdateCatalogHierarchy(catalog, Items);
        }

        protected virtual void UpdateCatalogHierarchy(XElement catalog, ObservableCollection<CatalogHierarchyViewModel> collection)
        {
            // Adds each item of the given level whose check value is null or true, so a partly
            // checked item is included as well. This method itself does not descend into folders.
            foreach (var item in collection.Where(t => t.GetCheckValue() == null || t.GetCheckValue() == true))
            {
                catalog.Add(item.ToCatalogElement());
            }
        }

        #endregion

        #region Templates

        protected virtual ObservableCollection<CatalogBaseTemplateViewModel> LoadTemplates(XElement xmlCatalog)
        {
            var templates = new ObservableCollection<CatalogBaseTemplateViewModel>();
            // The XPath is relative to the catalog element, so only its direct Templates children
            // are read.
            foreach (var templateElement in xmlCatalog.XPathSelectElements("Templates/Template"))
            {
                templates.Add(CreateTemplateViewModel(templateElement));
            }
            return templates;
        }

        private CatalogBaseTemplateViewModel CreateTemplateViewModel(XElement xmlElement)
        {
            var id = XCatalog.GetAttributeValue(xmlElement, "ID");
            CatalogBaseTemplateViewModel viewModel;
            // An existing entry may be a dependency placeholder. Filling in that same instance
            // keeps the dependency links that already point to it.
            if (map.ContainsKey(id))
            {
                viewModel = map[id];
            }
            else
            {
                viewModel = GenerateBaseTemplateViewModel();
                map.Add(id, viewModel);
            }
            viewModel.Attributes = XCatalog.GetAttributes(xmlElement); 
            viewModel.NameToShow = XCatalog.GetValue(xmlElement, "Identifier");
            viewModel.Id = id;
            viewModel.Version = XCatalog.GetValue(xmlElement, "Version");
            viewModel.Type = XCatalog.GetValue(xmlElement, "Type");
            viewModel.SetClassName(XCatalog.GetValue(xmlElement, "Class"));
            viewModel.Description = XCatalog.TryGetValue(xmlElement, "Description");
            viewModel.TemplateState = Resources.Converters.EnumConverter.GetState(XCatalog.TryGetValue(xmlElement, "State"));
            viewModel.Signature = XCatalog.GetValue(xmlElement, "Signature");
            // A missing Exist or Conflict attribute gives false. A present one must parse as a
            // boolean, or bool.Parse throws.
            viewModel.Exist = viewModel.Attributes.ContainsKey("Exist") && bool.Parse(viewModel.Attributes["Exist"]);
            viewModel.HasConflict = viewModel.Attributes.ContainsKey("Conflict") && bool.Parse(viewModel.Attributes["Conflict"]);
            var dependencies = XCatalog.TryGetValue(xmlElement, "Dependencies");
            if (!string.IsNullOrEmpty(dependencies))
            {
                // IDs are split on commas without trimming, so "A, B" gives the key " B", which is
                // different from "B".
                foreach (var dependencyId in dependencies.Split(','))
                {
                    CatalogBaseTemplateViewModel dependency;
                    // A dependency that has not been read yet gets a placeholder entry in map, and
                    // its own Template element fills it in later.
                    if (map.ContainsKey(dependencyId))
                    { dependency = map[dependencyId]; }
                    else
                    {
                        dependency = GenerateBaseTemplateViewModel();
                        map.Add(dependencyId, dependency);
                    }
                    viewModel.AddDependency(dependency);
                }
            }
            var privateContent = XCatalog.TryGetValue(xmlElement, "PrivateContent");
            // A private content ID that does not appear in the Contents section is ignored without
            // any error.
            if (!string.IsNullOrEmpty(privateContent) && mapContents.ContainsKey(privateContent))
            {
                viewModel.PrivateContent = mapContents[privateContent];
            }
            var sharedContents = XCatalog.TryGetValue(xmlElement, "SharedContents");
            if (string.IsNullOrEmpty(sharedContents))
            {
                return viewModel;
            }
            // Shared content IDs that are not in mapContents are skipped. The rest are added in
            // the order they are listed.
            foreach (var content in sharedContents.Split(',').Where(content => mapContents.ContainsKey(content)))
            {
                viewModel.SharedContents.Add(mapContents[content]);
            }
            return viewModel;
        }

        protected virtual CatalogBaseTemplateViewModel GenerateBaseTemplateViewModel()
        {
            return new CatalogBaseTemplateViewModel(this);
        }

        #endregion

        #region Hierarchy

        private void LoadHierarchy(XContainer catalog)
        {
            // Only the first direct Folder child of the catalog is used as the root.
            var viewModel = GetRootViewModel(catalog.Element("Folder"));
            if (viewModel == null)
            { return; }
            viewModel.IsExpanded = true;
            // The whole collection is replaced, so the view rebinds to a tree that holds only the
            // expanded root.
            Items = new ObservableCollection<CatalogHierarchyViewModel>{viewModel};
        }

        protected virtual CatalogFolderViewModel GetRootViewModel(XElement xmlElement)
        {
            var viewModel = GetGroupViewModel(null, xmlElement);
            // The root's name comes from RootName, which replaces the Identifier that
            // GetGroupViewModel set.
            viewModel.NameToShow = RootName;
            return viewModel;
        }

        private CatalogFolderViewModel GetGroupViewModel(CatalogFolderViewModel parent, XElement xmlElement)
        {
            var builder = new StringBuilder();
            var viewModel = GenerateFolderViewModel(XCatalog.GetValue(xmlElement, "Identifier"));
            viewModel.Id = XCatalog.TryGetAttributeValue(xmlElement, "ID");
            if (parent != null)
            {
                // The folder is attached to its parent before its children are built, so each
                // child can reach its full chain of ancestors.
                parent.AddItem(viewModel);
            }
            var innerElement = xmlElement.Element("Children");
            // A folder with no Children element is enabled and returned early. It never reaches
            // OnCatalogItemGenerated, so it cannot be matched.
            if (innerElement == null)
            {
                viewModel.IsEnabled = true;
                return viewModel;
            }
            foreach (var xmlChild in innerElement.Elements())
            {
                // Any child element not named Folder is treated as a template reference.
                if (xmlChild.Name == "Folder")
                {
                    var group = GetGroupViewModel(viewModel, xmlChild);
                    AppendTooltip(builder, group.StateMessage);
                }
                else
                {
                    AppendTooltip(builder, GetReferenceViewModel(viewModel, xmlChild));
                }
            }
            // A conflict in any child takes priority over an existing child, which takes priority
            // over default. For example, children marked Exist and Default give Exist.
            viewModel.Status = viewModel.Items.Any(i => i.Status == CatalogItemStatus.Conflict) ? CatalogItemStatus.Conflict : viewModel.Items.Any(i => i.Status == CatalogItemStatus.Exist) ? CatalogItemStatus.Exist : CatalogItemStatus.Default;
            // A Children element with no elements leaves the folder disabled, whereas a folder
            // without a Children element is enabled above.
            viewModel.IsEnabled = viewModel.Items.Any(i => i.IsEnabled);
            // The match check runs after the children are built, so the folder's entry in targets
            // follows those of its descendants.
            OnCatalogItemGenerated(viewModel);
            // Holds the children's signature-conflict messages, one per line, or null when there
            // are none.
            viewModel.StateMessage = builder.Length > 0 ? builder.ToString() : null;
            return viewModel;
        }

        private string GetReferenceViewModel(CatalogFolderViewModel parent, XElement xmlElement)
        {
            // The Target value must be a template ID already in map, either from Templates or from
            // a Dependencies list; otherwise the indexer throws.
            var viewModel = GenerateReferenceViewModel(map[XCatalog.GetValue(xmlElement, "Target")], XCatalog.TryGetAttributeValue(xmlElement, "ID"));
            var value = XCatalog.TryGetAttributeValue(xmlElement, "Exist");
            // An empty Exist value gives false; any other value must parse as a boolean.
            viewModel.Exist = value.Length > 0 && bool.Parse(value);
            if (parent != null)
            {
                parent.AddItem(viewModel);
            }
            OnCatalogItemGenerated(viewModel);
            // The message is returned so the parent folder can add it to its own StateMessage.
            return viewModel.StateMessage;
        }

        private void ExpandHierarchy(CatalogHierarchyViewModel sender)
        {
            // Stops at the first folder that is already expanded. The root is expanded in
            // LoadHierarchy, so the recursion ends there at the latest.
            if (sender.IsExpanded) { return; }
            // Ancestors are expanded before the item itself, from the top down.
            if (sender.Parent != null) { ExpandHierarchy(sender.Parent); }
            sender.IsExpanded = true;
        }

        protected virtual CatalogReferenceViewModel GenerateReferenceViewModel(CatalogBaseTemplateViewModel sender, string id)
        {
            return new CatalogReferenceViewModel(sender, this){Id = id};
        }

        protected virtual CatalogFolderViewModel GenerateFolderViewModel(string name)
        {
            return new CatalogFolderViewModel(this){NameToShow = name};
        }

        #endregion

        #region Content

        protected List<CatalogContentViewModel> LoadContents(XNode xmlCatalog)
        {
            // Each Contents/Content element goes through CreateContentViewModel, so a repeated ID
            // reuses and overwrites the same instance.
            return xmlCatalog.XPathSelectElements("Contents/Content").Select(CreateContentViewModel).ToList();
        }

        private CatalogContentViewModel CreateContentViewModel(XElement xmlElement)
        {
            var id = XCatalog.GetAttributeValue(xmlElement, "ID");
            CatalogContentViewModel viewModel;
            if (mapContents.ContainsKey(id)) { viewModel = mapContents[id]; }
            else
            {
                viewModel = new CatalogContentViewModel();
                mapContents.Add(id, viewModel);
            }
            viewModel.Identifier = XCatalog.GetValue(xmlElement, "Identifier");
            viewModel.Id = id;
            viewModel.Version = XCatalog.GetValue(xmlElement, "Version");
            viewModel.Signature = XCatalog.GetValue(xmlElement, "Signature");
            return viewModel;
        }

        #endregion

        internal void RegistryObsoleteItem(CatalogHierarchyViewModel sender)
        {
            ObsoleteItems.Add(sender);
        }

        internal void RegistryObsoleteTemplate(CatalogBaseTemplateViewModel sender)
        {
            ObsoleteTemplates.Add(sender);
        }

        /// <summary>
        /// Both obsolete collections get the same two steps, in the same order: Resume is called
        /// first, and then IsFreeze is set back to true.
        /// </summary>
        internal virtual void CheckByUser()
        {
            ObsoleteItems.Resume();
            ObsoleteItems.IsFreeze = true;
            ObsoleteTemplates.Resume();
            ObsoleteTemplates.IsFreeze = true;
        }

        protected void UpdateCommands()
        {
            // The old command list is cleaned before it is replaced.
            Helper.CleanCommands(MenuCommands);
            MenuCommands = Frame.DomainObjectService.GetCommandTriggersCommands(this, this, null, CommandTriggers.ImportFromCatalog, true, "Tws.$MainMenu").ToList();
        }

        protected virtual void GetOriginalCatalog()
        {
        }

        private XElement GetDefinedCatalog()
        {
            var xmlCatalog = new XElement("Catalog");
            var xmlTemplates = new XElement("Templates");
            var contentsToInclude = new List<CatalogContentViewModel>();
            // Contents are collected while checked templates are written, in first-seen order and
            // without duplicates. For example, A with private P and shared S, then B with shared S
            // and T, gives P, S, T.
            foreach (var template in BaseTemplates.Where(t => t.IsChecked))
            {
                xmlTemplates.Add(template.ToCatalogElement());
                if (template.PrivateContent != null && !contentsToInclude.Contains(template.PrivateContent))
                {
                    contentsToInclude.Add(template.PrivateContent);
                }
                foreach (var shared in template.SharedContents.Where(shared => !contentsToInclude.Contains(shared)))
                {
                    contentsToInclude.Add(shared);
                }
            }
            // The Templates element is always added, even when no template is checked, and the
            // hierarchy elements go after it.
            xmlCatalog.Add(xmlTemplates);
            UpdateCatalogHierarchy(xmlCatalog);
            var xmlContents = new XElement("Contents");
            foreach (var content in contentsToInclude)
            {
                xmlContents.Add(content.ToCatalogElement());
            }
            // The Contents element is written only when at least one checked template uses a
            // content.
            if (xmlContents.HasElements)
            {
                xmlCatalog.Add(xmlContents);
            }
            return xmlCatalog;
        }

        protected override void CleanUpmanagedResources()
        {
            // The command is released first, then the menu commands are cleaned, and the base
            // cleanup runs last.
            GenerateCatalogCommand = null;
            Helper.CleanCommands(MenuCommands);
            base.CleanUpmanagedResources();
        }
        #region Messages

        private void AppendTooltip(StringBuilder builder, string tooltip)
        {
            if (string.IsNullOrEmpty(tooltip))
            {
                return;
            }
            // Only messages that contain the signature-conflict tail are kept; all other state
            // messages are dropped from the folder's text.
            if (!tooltip.Contains(signatureConflictFormat))
            {
                return;
            }
            // A line break is added only between messages, so the text has no leading or trailing
            // blank line.
            if (builder.Length > 0)
            {
                builder.AppendLine();
            }
            builder.Append(tooltip);
        }

        #endregion

        #endregion
    }
}
