/*
 * Turns a catalog XML tree into a checkable hierarchy of folder and equipment view models, and
 * builds a new catalog from what the user leaves checked. The constructor records the target
 * nodes, sets IsLock and calls GetOriginalCatalog. LoadCatalog builds the tree recursively and
 * fills the flat PlainCatalogItems list at the same time. On the dispatcher's background queue,
 * PostLoadHierarchy then turns dependency ids into objects, auto-checks nodes without problems,
 * restores earlier checks by signature, refreshes menu commands and clears IsLock. GenerateCatalog
 * sets IsLock, remembers the checked signatures and passes the checked top-level items, as a
 * "Catalog" element, to OnCatalogGenerated.
 */
#pragma warning disable 50106, 219
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Notification;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Communication;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Extensions;
using JaldeMex.ProcessExpert.FoundationUtils.TransactionManagement;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;
using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
	/// <summary>
	/// The presentation model the Catalog view
	/// </summary>
	public class CatalogViewModel : ViewModelBase
	{
		/// <summary>
		/// Flat list of every folder and equipment view model created while loading, in depth-first
		/// pre-order (each parent before its children); LoadCatalog clears it only when the catalog
		/// is null or has no elements.
		/// </summary>
		private List<CatalogItemViewModel> plainCatalogItems;
		private CatalogHierarchyViewModel selected;
		private ObservableCollection<object> selectedDependencies;
		/// <summary>
		/// Set while a catalog is being loaded or generated; GenerateCatalog does nothing while it
		/// is true.
		/// </summary>
		private bool isLock;
		private ObservableCollection<CatalogHierarchyViewModel> items;
		private RelayCommand<object> generateCatalogCommand;
		private RelayCommand<object> cancelCommand;
		private RelayCommand<object> showConflictsCommand;
		private RelayCommand<object> skipAllCommand;
		private RelayCommand<object> overrideAllCommand;
		private RelayCommand<object> renameAllCommand;
		/// <summary>
		/// Command objects that implement IDisposable are disposed by UpdateCommands before this
		/// list is replaced.
		/// </summary>
		private List<IContextMenuCommand> menuCommands;

		#region Properties

		protected string RootName { get; set; }

		protected bool IsPasswordProtected { get; private set; }

		public virtual bool? OverrideAll { get; set; }

		public virtual bool TargetIsRoot { get; set; }

		public virtual bool IsConflictView { get; set; }

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">The new value.</param>
		public virtual void SetOverrideAll(bool? value)
		{
		}

		/// <summary>
		/// Raises the change notification on every set, even when the value does not change.
		/// </summary>
		public bool IsLock
		{
			get { return this.isLock; }
			set
			{
				this.isLock = value;
				this.RaiseViewModelPropertyChanged("IsLock");
			}
		}

		public virtual bool? RenameAll { get; set; }

		public virtual bool IsAbsolutePath { get; set; }

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="value">The new value.</param>
		public virtual void SetRenameAll(bool? value)
		{
		}

		public List<CatalogItemViewModel> PlainCatalogItems
		{
			get { return this.plainCatalogItems ?? (this.plainCatalogItems = new List<CatalogItemViewModel>()); }
		}

		/// <summary>
		/// Builds a new list on each call, so changing the result does not affect
		/// PlainCatalogItems; it holds only equipment, though it is typed as CatalogItemViewModel.
		/// </summary>
		public List<CatalogItemViewModel> PlainCatalogEquipments
		{
			get
			{
				return new List<CatalogItemViewModel>(this.PlainCatalogItems.OfType<CatalogEquipmentViewModel>());
			}
		}

        /// <summary>
        /// Checked equipment (IsChecked exactly true, so null and false are left out) whose status
        /// is Resolve, Exist or Type.
        /// </summary>
        public List<CatalogItemViewModel> PlainConflictEquipments
        {
            get
            {
                return this.PlainCatalogEquipments.Where(i => (i.Status == CatalogItemStatus.Resolve || i.Status == CatalogItemStatus.Exist || i.Status == CatalogItemStatus.Type)
                    && i.IsChecked == true).ToList();
            }
        }

        /// <summary>
        /// True when every checked conflict has status Type, and also when there are no checked
        /// conflicts at all, since All over an empty sequence is true.
        /// </summary>
        public bool IsDisabledUpdateAll
        {
            get { return this.PlainConflictEquipments.All(i => i.Status == CatalogItemStatus.Type); }
        }

        /// <summary>
		/// Gets the context.
		/// </summary>
		/// <value>The context.</value>
		public TopologyContext Context
		{
			// Throws InvalidCastException unless Frame implements IContextProvider and its
			// ContextInfo is a TopologyContext.
			get { return (TopologyContext)((IContextProvider)this.Frame).ContextInfo; }
		}

		/// <summary>
		/// Gets the target.
		/// </summary>
		/// <value>The target.</value>
		protected NodeEntity Target { get; private set; }

		/// <summary>
		/// Gets the targets.
		/// </summary>
		/// <value>The targets.</value>
		protected List<NodeEntity> Targets { get; private set; }

		/// <summary>
		/// Gets or sets the items.
		/// </summary>
		/// <value>The items.</value>
		[RaisePropertyChanged]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "it is used in xaml")]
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

		public bool IsImport
		{
			get
			{
				return this is ImportViewModel || this is ImportDevicesViewModel;
			}
		}

		#endregion
		
		#region Binding

		/// <summary>
		/// Stores the value, rebuilds SelectedDependencies from it, then notifies the view.
		/// </summary>
		public CatalogHierarchyViewModel Selected
		{
			get { return this.selected; }
			set
			{
				this.selected = value;
				this.SelectAsociatedDependencies(value);
				this.RaiseViewModelPropertyChanged("Selected");
			}
		}

		public ObservableCollection<object> SelectedDependencies
		{
			get { return this.selectedDependencies ?? (this.selectedDependencies = new ObservableCollection<object>()); }
		}

		/// <summary>
		/// Leaves the list empty for null or for anything that is not equipment; folders never show
		/// dependencies.
		/// </summary>
		private void SelectAsociatedDependencies(CatalogItemViewModel item)
		{
			this.SelectedDependencies.Clear();
			if (!(item is CatalogEquipmentViewModel))
			{
				return;
			}
			this.SelectedDependencies.AddRange(item.Dependencies);
		}

		#endregion

		#region Command Binding

		[RaisePropertyChanged]
		public RelayCommand<object> GenerateCatalogCommand
		{
			get { return this.generateCatalogCommand; }
			set
			{
				if (this.generateCatalogCommand != value)
				{
					this.generateCatalogCommand = value;
					this.RaiseViewModelPropertyChanged("GenerateCatalogCommand");
				}
			}
		}

		[RaisePropertyChanged]
		public RelayCommand<object> CancelCommand
		{
			get { return this.cancelCommand; }
			set
			{
				if (this.cancelCommand != value)
				{
					this.cancelCommand = value;
					this.RaiseViewModelPropertyChanged("CancelCommand");
				}
			}
		}

		[RaisePropertyChanged]
		public RelayCommand<object> ShowConflictsCommand
		{
			get { return this.showConflictsCommand; }
			set
			{
				if (this.showConflictsCommand != value)
				{
					this.showConflictsCommand = value;
					this.RaiseViewModelPropertyChanged("ShowConflictsCommand");
				}
			}
		}

		[RaisePropertyChanged]
		public RelayCommand<object> SkipAllCommand
		{
			get { return this.skipAllCommand; }
			set
			{
				if (this.skipAllCommand != value)
				{
					this.skipAllCommand = value;
					this.RaiseViewModelPropertyChanged("SkipAllCommand");
				}
			}
		}

		[RaisePropertyChanged]
		public RelayCommand<object> OverrideAllCommand
		{
			get { return this.overrideAllCommand; }
			set
			{
				if (this.overrideAllCommand != value)
				{
					this.overrideAllCommand = value;
					this.RaiseViewModelPropertyChanged("OverrideAllCommand");
				}
			}
		}

		[RaisePropertyChanged]
		public RelayCommand<object> RenameAllCommand
		{
			get { return this.renameAllCommand; }
			set
			{
				if (this.renameAllCommand != value)
				{
					this.renameAllCommand = value;
					this.RaiseViewModelPropertyChanged("RenameAllCommand");
				}
			}
		}

		[RaisePropertyChanged]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "it is used in xaml")]
		public List<IContextMenuCommand> MenuCommands
		{
			get { return this.menuCommands; }
			set
			{
				if (this.menuCommands != value)
				{
					this.menuCommands = value;
					this.RaiseViewModelPropertyChanged("MenuCommands");
				}
			}
		}

		#endregion

		/// <summary>
		/// Enumerates sender once and turns it into an array unless it is one already. Target is
		/// the first NodeEntity and Targets holds all of them; other entity types are ignored.
		/// Items is created before InitializeCatalog, so loading can add to it. The two commands
		/// are created after GetOriginalCatalog has run.
		/// </summary>
		public CatalogViewModel(IEnumerable<Entity> sender, IViewFrame frame)
			: base(frame)
		{
			this.Items = new ObservableCollection<CatalogHierarchyViewModel>();
			if (sender != null)
			{
				var entities = sender as Entity[] ?? sender.ToArray();
				this.Target = entities.OfType<NodeEntity>().FirstOrDefault();
				this.Targets = entities.OfType<NodeEntity>().ToList();
			}
			else
			{
				this.Target = null;
				this.Targets = null;
			}
			this.InitializeCatalog();

			this.GenerateCatalogCommand = new RelayCommand<object>(this.GenerateCatalog);
			this.CancelCommand = new RelayCommand<object>(this.Cancel);
		}

		/// <summary>
		/// Passes this view model as both of the first two arguments and asks the domain object
		/// service for context-menu commands; the previous commands are disposed first.
		/// </summary>
		protected void UpdateCommands()
		{
			CleanCommands(this.MenuCommands);
			this.MenuCommands = this.Frame.DomainObjectService.GetCommandTriggersCommands(this, this, null, CommandTriggers.ContextMenu, true, "Tws.$MainMenu").ToList();
		}

		private static void CleanCommands(IEnumerable<IContextMenuCommand> commands)
		{
			if (commands == null)
			{
				return;
			}

			foreach (var c in commands.OfType<IDisposable>())
			{
				c.Dispose();
			}
		}

		/// <summary>
		/// The base version answers true for any conflict value.
		/// </summary>
		public virtual bool AllEquipmentsSameConflict(CatalogItemConflict conflict)
		{
			return true;
		}

		/// <summary>
		/// Runs only when at least one equipment is checked and no load is in progress. The
		/// signatures are saved before the catalog is built, so CheckSignature can restore the
		/// checks after a reload. This method never clears IsLock; the empty branch of LoadCatalog
		/// and PostLoadHierarchy are the places in this class that do.
		/// </summary>
		protected void GenerateCatalog(object args)
		{
			if (this.SelectedEquipments.Count > 0 && !this.IsLock)
			{
				this.IsLock = true;
	            this.SelectedSignatures = this.SelectedEquipments.Select(i => i.Signature).ToList();

                this.OnCatalogGenerated(this.GetDefinedCatalog());

				this.UpdateCommands();
			}
		}

		/// <summary>
		/// Hook for subclasses; the base version does nothing.
		/// </summary>
		protected virtual void Cancel(object args)
		{
		}

		/// <summary>
		/// Receives the element built by GetDefinedCatalog; the base version does nothing.
		/// </summary>
		protected virtual void OnCatalogGenerated(XElement catalog)
		{
		}

		protected virtual void LoadCatalog(XElement catalog, params object[] args)
		{
			// A null or childless catalog empties both collections, notifies the bound lists and
			// clears IsLock at once, with no deferred step.
			if (catalog == null || !catalog.HasElements)
			{
				this.Items.Clear();
				this.PlainCatalogItems.Clear();
				this.RaiseViewModelPropertyChanged("Items");
				this.RaiseViewModelPropertyChanged("PlainCatalogEquipments");
				this.IsLock = false;
				return;
			}

            // Adds the new root to Items without removing any roots that are already there.
            this.LoadHierarchy(catalog);

            // Until PostLoadHierarchy runs, every equipment has empty Dependencies and IsLock
            // stays true.
            DispatchHelper.DispatcherQueueBackground(this.PostLoadHierarchy); // Defer solving dependencies to improve performance
		}

		/// <summary>
		/// The order matters: dependencies must be resolved before the notified properties that
		/// read them. CheckHierarchy auto-checks nodes, then CheckSignature can override those
		/// checks with the remembered selection. Clearing IsLock last keeps GenerateCatalog blocked
		/// until everything is ready.
		/// </summary>
		protected virtual void PostLoadHierarchy()
		{
            this.SolveDependencies();
			this.CheckHierarchy(this.Items.FirstOrDefault());
			this.RaiseViewModelPropertyChanged("TotalEquipments");
			this.RaiseViewModelPropertyChanged("SelectedEquipments");
			this.RaiseViewModelPropertyChanged("SelectedDependenciesEquipments");
			this.RaiseViewModelPropertyChanged("PlainCatalogEquipments");
			this.RaiseViewModelPropertyChanged("HasIpConflicts");
			this.UpdateCommands();
            this.CheckSignature();
			this.IsLock = false;
		}

		/// <summary>
		/// For each equipment, looks up each parsed dependency id among all loaded equipment by Id
		/// and takes the first match; ids with no match are skipped. Example: A lists "B" and "X",
		/// and only B is loaded, so A.Dependencies becomes [B].
		/// </summary>
		private void SolveDependencies()
		{
			foreach (CatalogEquipmentViewModel equipment in this.PlainCatalogItems.OfType<CatalogEquipmentViewModel>())
			{
				foreach (string dependency in equipment.ParsedDependencies)
				{
					string d = dependency;
					CatalogEquipmentViewModel e = this.PlainCatalogItems.OfType<CatalogEquipmentViewModel>().FirstOrDefault(i => i.Id == d);
					if (e != null)
					{
						equipment.Dependencies.Add(e);
					}
				}
				equipment.RaiseViewModelPropertyChanged("Dependencies");
			}
		}

		/// <summary>
		/// Counts only equipment with IsChecked exactly true; builds a new list on each call.
		/// </summary>
		public List<CatalogEquipmentViewModel> SelectedEquipments
		{
			get { return this.PlainCatalogItems.OfType<CatalogEquipmentViewModel>().Where(i => i.IsChecked == true).ToList(); }
		}

		/// <summary>
		/// Set only by GenerateCatalog; while it is null, CheckSignature changes nothing.
		/// </summary>
		public List<string> SelectedSignatures { get; private set; }

		/// <summary>
		/// Collects the dependencies of every checked equipment and removes duplicates with
		/// Distinct under the type's default equality.
		/// </summary>
		public List<CatalogEquipmentViewModel> SelectedDependenciesEquipments
		{
			get { return this.SelectedEquipments.SelectMany(i => i.Dependencies).Distinct().ToList(); }
		}

		/// <summary>
		/// Count of equipment only, not folders, written with the invariant culture.
		/// </summary>
		public string TotalEquipments
		{
			get { return this.PlainCatalogItems.OfType<CatalogEquipmentViewModel>().Count().ToString(CultureInfo.InvariantCulture); }
		}

		public bool HasIpConflicts
		{
			get { return this.PlainCatalogEquipments.Any(i => i.HasIpConflicts && i.IsChecked == true); }
		}

		/// <summary>
		/// Returns the equipment that depend on the node. For a folder, it looks only at the
		/// folder's direct equipment children, not nested folders, and an equipment that depends on
		/// two of those children appears twice. Example: folder F holds E1 and E2, and X depends on
		/// both, so the result is [X, X]. For any other node, it matches on node.Id and is
		/// evaluated lazily.
		/// </summary>
		public IEnumerable<CatalogEquipmentViewModel> GetLinkedItems(CatalogHierarchyViewModel node)
		{
			var folder = node as CatalogFolderViewModel;
			if (folder != null)
			{
				var folderEquipments = folder.Items.OfType<CatalogEquipmentViewModel>();
				var items = new List<CatalogEquipmentViewModel>();
				foreach (CatalogEquipmentViewModel folderEquipment in folderEquipments)
				{
					items.AddRange(this.PlainCatalogItems.OfType<CatalogEquipmentViewModel>().Where(i => i.Dependencies.Any(j => j.Id == folderEquipment.Id)));
				}
				return items;
			}

			return this.PlainCatalogItems.OfType<CatalogEquipmentViewModel>().Where(i => i.Dependencies.Any(j => j.Id == node.Id));
		}

		private void LoadHierarchy(XContainer catalog)
		{
			// Only the first child element of the catalog becomes the root; any further top-level
			// elements are not read.
			CatalogHierarchyViewModel root = this.GetRootViewModel(catalog.Elements().FirstOrDefault());
			if (root == null)
			{
				return;
			}
			this.Items.Add(root);
		}

		/// <summary>
		/// Works bottom-up: children are visited first, then the node is checked only if it has no
		/// template conflicts, invalid actions or invalid names. Nodes with problems keep their
		/// current check state.
		/// </summary>
		private void CheckHierarchy(CatalogHierarchyViewModel node)
		{
			foreach (CatalogHierarchyViewModel item in node.Items)
			{
				this.CheckHierarchy(item);
			}

			if (!node.HasTemplateConflicts && !node.HasInvalidActions && !node.HasInvalidNames)
			{
			    node.CheckByUser(true);
			}
		}

        /// <summary>
        /// Unchecks every equipment through CheckByUser(false), then sets IsChecked directly on
        /// those whose Signature was captured at generation time.
        /// </summary>
        private void CheckSignature()
		{
            if (this.SelectedSignatures != null)
            {
                this.PlainCatalogEquipments.ForEach(i => i.CheckByUser(false));
                this.PlainCatalogEquipments.OfType<CatalogEquipmentViewModel>().Where(item => this.SelectedSignatures.Contains(item.Signature))
                           .ToList().ForEach(i => i.IsChecked = true);
            }
		}

		/// <summary>
		/// A folder root gets the target's Identifier and the folder design when importing into a
		/// target that is not a DomainRoot. Otherwise it gets the view title and the equipment
		/// design. An equipment root keeps its own name.
		/// </summary>
		protected CatalogHierarchyViewModel GetRootViewModel(XElement xmlElement)
		{
			if (xmlElement.Name == "Folder")
			{
				CatalogFolderViewModel root = this.GetFolderViewModel(null, xmlElement);
                this.RootName = root.NameToShow = this.IsImport && this.Target != null && !(this.Target is DomainRoot) ? this.Target.Identifier : this.Context.ViewFrame.ViewTitle;
				var catalogEquipmentViewModel = new GraphicDesign(typeof(CatalogEquipmentViewModel), typeof(CatalogEquipmentViewModel), "TwsEquipment");
				var catalogFolderViewModel = new GraphicDesign(typeof(CatalogFolderViewModel), typeof(CatalogFolderViewModel), "TwsFolder");
				root.GraphicDesign = this.IsImport && this.Target != null && !(this.Target is DomainRoot) ? catalogFolderViewModel : catalogEquipmentViewModel;
				return root;
			}

			CatalogEquipmentViewModel equipment = this.GetEquipmentViewModel(null, xmlElement);
			this.RootName = equipment.NameToShow;
			return equipment;
		}

		/// <summary>
		/// Builds the folder, adds it to the flat list and to its parent, then recurses into
		/// Children. Because the recursive calls finish first, child folders already have their
		/// combined status when this folder reads it.
		/// </summary>
		private CatalogFolderViewModel GetFolderViewModel(CatalogFolderViewModel parent, XElement xmlElement)
		{
			CatalogFolderViewModel current = this.GenerateFolderViewModel(XCatalog.GetValue(xmlElement, "Identifier"));
			current.Description = XCatalog.GetValue(xmlElement, "Description");
			// Only a folder named "DomainRoot" (any letter case) with a non-empty
			// PasswordProtected value sets the flag.
			if (current.NameToShow.Equals("DomainRoot", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(XCatalog.GetValue(xmlElement, "PasswordProtected")))
			{
				this.IsPasswordProtected = true;
			}
			this.OnCatalogItemGenerated(current);
			if (parent != null)
			{
				parent.AddItem(current);
			}

			XContainer children = xmlElement.Element("Children");
			// A folder without a Children element is enabled here and its Status is not set by
			// this method; folders that do have children are not enabled here.
			if (children == null)
			{
			    current.IsEnabled = true;
				return current;
			}

			foreach (XElement element in children.Elements())
			{
				// Any child element not named "Folder" is read as equipment, whatever its name.
				if (element.Name == "Folder")
				{
					this.GetFolderViewModel(current, element);
				}
				else
				{
					this.GetEquipmentViewModel(current, element);
				}
			}

			// Status priority over direct children is Type, then Resolve, then Exist, then Ok;
			// Error children are not considered, so a folder with only Error children becomes Ok.
			// Example: children Exist and Resolve give Resolve.
			if (current.Items.Any(i => i.Status == CatalogItemStatus.Type))
			{
				current.Status = CatalogItemStatus.Type;
			}
			else if (current.Items.Any(i => i.Status == CatalogItemStatus.Resolve))
			{
				current.Status = CatalogItemStatus.Resolve;
			}
			else
			{
				current.Status = current.Items.Any(i => i.Status == CatalogItemStatus.Exist) ? CatalogItemStatus.Exist : CatalogItemStatus.Ok;				
			}

			return current;
		}

		internal void Select(CatalogEquipmentViewModel sender)
		{
			this.Selected = sender;
		}

		private void OnCatalogItemGenerated(CatalogItemViewModel sender)
		{
			this.PlainCatalogItems.Add(sender);
		}

		protected virtual CatalogFolderViewModel GenerateFolderViewModel(string name)
		{
			return new CatalogFolderViewModel(this) { NameToShow = name };
		}

		/// <summary>
		/// Pushes each ancestor's name from the parent up to the root, so joining the stack gives
		/// the names root first. A DomainRoot ancestor becomes "/" plus the view title. Example:
		/// DomainRoot &gt; Area1 &gt; Line2 with view title "Plant" gives "/Plant/Area1/Line2".
		/// </summary>
		private CatalogEquipmentViewModel GetEquipmentViewModel(CatalogHierarchyViewModel parent, XElement xmlElement)
		{
			var paths = new Stack<string>();
			for(CatalogHierarchyViewModel node = parent; node != null; node = node.Parent)
			{
				paths.Push(node.NameToShow.Equals("DomainRoot", StringComparison.OrdinalIgnoreCase) ? string.Format(CultureInfo.InvariantCulture, "{0}{1}","/", this.Context.ViewFrame.ViewTitle) : node.NameToShow);
			}

			CatalogEquipmentViewModel current = this.GenerateEquipmentViewModel(xmlElement, string.Join("/", paths));
            current.IsEnabled = true;
			this.OnCatalogItemGenerated(current);

			string conflict = XCatalog.GetAttributeValue(xmlElement, "Conflict");
			// A missing or unknown Conflict attribute gives Ok; "Type" also preselects Rename as
			// the conflict resolution.
			switch (conflict)
			{
				case "Exist":
					current.Status = CatalogItemStatus.Exist;
					break;
				case "Resolve":
					current.Status = CatalogItemStatus.Resolve;
					break;
				case "Type":
					current.Status = CatalogItemStatus.Type;
				    current.Conflict = CatalogItemConflict.Rename;
					break;
				default:
					current.Status = CatalogItemStatus.Ok;
					break;
			}

			IEnumerable<XElement> ipConflicts = xmlElement.Elements().Where(item => item.Name == "IpConflict");
			foreach (XElement ipConflict in ipConflicts)
			{
				string ip = XCatalog.GetAttributeValue(ipConflict, "Ip");
				string path = XCatalog.GetAttributeValue(ipConflict, "Path");
				string network = XCatalog.GetAttributeValue(ipConflict, "Network");
				current.IpConflicts.Add(new CatalogItemIpConflict(ip, path, network));
			}
			current.RaiseViewModelPropertyChanged("HasIpConflicts");

			// These loops run after the Conflict switch, so any template conflict, invalid name or
			// invalid action replaces that status with Error and disables the item.
			IEnumerable<XElement> templateConflicts = xmlElement.Elements().Where(item => item.Name == "TemplateConflict");
			foreach (XElement templateConflict in templateConflicts)
			{
				string template = XCatalog.GetAttributeValue(templateConflict, "Template");
				string version = XCatalog.GetAttributeValue(templateConflict, "Version");
				current.TemplateConflicts.Add(new CatalogItemTemplateConflict(template, version));
				current.Status = CatalogItemStatus.Error;
			    current.IsEnabled = false;
			}
			current.RaiseViewModelPropertyChanged("HasTemplateConflicts");

            IEnumerable<XElement> invalidNames = xmlElement.Elements().Where(item => item.Name == "InvalidName");
			foreach (XElement invalidName in invalidNames)
			{
                string errorMessage = XCatalog.GetAttributeValue(invalidName, "ErrorMessage");
                current.InvalidNames.Add(new CatalogItemInvalidName(errorMessage));
				current.Status = CatalogItemStatus.Error;
			    current.IsEnabled = false;
			}
			current.RaiseViewModelPropertyChanged("HasInvalidNames");

			IEnumerable<XElement> invalidActions = xmlElement.Elements().Where(item => item.Name == "InvalidAction");
			foreach (XElement invalidAction in invalidActions)
			{
				string errorMessage = XCatalog.GetAttributeValue(invalidAction, "ErrorMessage");
				current.InvalidActions.Add(new CatalogItemInvalidName(errorMessage));
				current.Status = CatalogItemStatus.Error;
			    current.IsEnabled = false;
			}
			current.RaiseViewModelPropertyChanged("HasInvalidActions");

			// The item is added to its parent only after its status is final, before its own
			// children are built.
			if (parent != null)
			{
				parent.AddItem(current);
			}

			XContainer children = xmlElement.Element("Children");
			if (children != null)
			{
				// Nested children are read only when the element is named "Equipment"; other names
				// are skipped.
				foreach (XElement element in children.Elements().Where(node => node.Name == "Equipment"))
				{
					this.GetEquipmentViewModel(current, element);
				}
			}
			return current;
		}

		/// <summary>
		/// Template is split on '~': the first part, padded with a space on each side, becomes
		/// Template, and the last part becomes Version. Example: "Tmpl~2" gives " Tmpl " and "2";
		/// without a '~', both come from the same string. Type keeps only the text after the last
		/// '.', and a trailing space is added to IPAddress.
		/// </summary>
		protected virtual CatalogEquipmentViewModel GenerateEquipmentViewModel(XElement xmlElement, string path)
		{
			string[] tv = XCatalog.GetValue(xmlElement, "Template").Split('~');
		    CatalogEquipmentViewModel equipment = new CatalogEquipmentViewModel(this)
			{
				Id = XCatalog.GetAttributeValue(xmlElement, "ID"),
			    Type = XCatalog.GetAttributeValue(xmlElement, "Type").Split('.').LastOrDefault(),
                Signature = XCatalog.GetValue(xmlElement, "Signature"),
				NameToShow = XCatalog.GetValue(xmlElement, "Identifier"),
				Template = " " + tv.FirstOrDefault() + " ",
				Version = tv.LastOrDefault(),
				Action = XCatalog.GetAttributeValue(xmlElement, "Action"),
				IPAddress = XCatalog.GetValue(xmlElement, "IPAddress") + " ",
				Description = XCatalog.GetValue(xmlElement, "Description"),
				FullPath = path,
				OriginalXml = xmlElement
			};

            // Class is set only for a Controller whose Class value ends in that segment; otherwise
            // this method leaves Class unset.
            if (equipment.Type == "Controller" && XCatalog.GetValue(xmlElement, "Class").Split('.').LastOrDefault() == "M580SafetyController")
            {
                equipment.Class = "M580SafetyController";
            }

            var dependencies = XCatalog.GetValue(xmlElement, "Dependencies");
            if (!string.IsNullOrEmpty(dependencies))
            {
                // Dependencies are split on commas and passed on without trimming, so "A, B" gives
                // "A" and " B".
                var items = dependencies.Split(',');
                foreach (string dependency in items)
                {
                    equipment.AddDependency(dependency);
                }
            }

			return equipment;
		}

		protected virtual void UpdateCatalogHierarchy(XElement catalog)
		{
			this.UpdateCatalogHierarchy(catalog, this.Items);
		}

		/// <summary>
		/// Serializes only the top-level items of the collection whose check value is null or true,
		/// each through its own ToCatalogElement; items with a check value of false are left out.
		/// </summary>
		protected virtual void UpdateCatalogHierarchy(XElement catalog, ObservableCollection<CatalogHierarchyViewModel> collection)
		{
			foreach (CatalogHierarchyViewModel item in collection.Where(t => t.GetCheckValue() == null || t.GetCheckValue() == true))
			{
				catalog.Add(item.ToCatalogElement());
			}
		}

		/// <summary>
		/// Sets IsLock before fetching, so GenerateCatalog stays blocked until a load clears it.
		/// </summary>
		private void InitializeCatalog()
		{
			this.IsLock = true;
			this.GetOriginalCatalog();
		}

		protected virtual void GetOriginalCatalog()
		{
		}

		/// <summary>
		/// Builds a new "Catalog" element from the current check state each time it is called.
		/// </summary>
		private XElement GetDefinedCatalog()
		{
			var catalog = new XElement("Catalog");
			this.UpdateCatalogHierarchy(catalog);
			return catalog;
        }

        public virtual void CheckStatusRenameAndOverride()
		{
		}
	}
}
