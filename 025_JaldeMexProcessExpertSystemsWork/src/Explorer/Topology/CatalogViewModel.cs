/*
 * Builds a checkable catalog tree from an XML catalog and turns the user's choices into a topology
 * report request. Loading walks the XML depth-first: it creates a folder or equipment view model
 * for each element, links it to its parent, subscribes to its selection event and appends it to a
 * flat list. Six Show flags, one per equipment category, are kept in sync with that flat list in
 * both directions. The Select methods push a flag onto every matching item's check state, and
 * HandleNodeSelection pulls the check states back into the flags. GetTopologyReply then reads the
 * flags and the checked equipment items into a TopologyExplorerReply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Collections;
namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology
{
    /// <summary>
    /// The flat PlainCatalogItems list and the six Show flags are the shared state. Every command,
    /// selection handler and the reply builder reads or writes them.
    /// </summary>
    public class CatalogViewModel : ViewModelBase
    {
        #region RootSelectionCommand

        /// <summary>
        /// Created on first access of SelectControllerCommand, so bindings that read the property
        /// repeatedly all get the same command instance.
        /// </summary>
        RelayCommand selectControllerCommand;
        /// <summary>
        /// Gets the select controller command.
        /// </summary>
        /// <value>Gets the select controller command.</value>
        public RelayCommand SelectControllerCommand
        {
            get
            {
                // The null-coalescing assignment builds the command once; later reads return the
                // cached instance.
                selectControllerCommand = selectControllerCommand ?? new RelayCommand(SelectController);
                return selectControllerCommand;
            }
        }

        /// <summary>
        /// Copies ShowController onto every controller item. When the flag is true all of them
        /// become checked, and when it is false all of them become unchecked.
        /// </summary>
        private void SelectController()
        {

            // Only equipment items whose Type is exactly "Controller" (case-sensitive) match, so
            // folders are never touched. Type holds the last dot-separated segment of the XML Type
            // attribute.
            var items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "Controller").ToList();
            if (items != null && items.Any())
            {
                if (ShowController)
                {
                    items.ForEach(x => x.IsChecked = true);
                }
                else
                {
                    items.ForEach(x => x.IsChecked = false);
                }
            }
        }

        RelayCommand selectStationNodeCommand;
        /// <summary>
        /// Gets the Station Node command.
        /// </summary>
        /// <value>Gets the Station Node command.</value>
        public RelayCommand SelectStationNodeCommand
        {
            get
            {
                selectStationNodeCommand = selectStationNodeCommand ?? new RelayCommand(SelectStationNode);
                return selectStationNodeCommand;
            }
        }

        /// <summary>
        /// Same pattern as SelectController, driven by ShowStationNode and matching items whose
        /// Type is "Station Node".
        /// </summary>
        private void SelectStationNode()
        {
            var items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "Station Node").ToList();
            if (items != null && items.Any())
            {
                if (ShowStationNode)
                {
                    items.ForEach(x => x.IsChecked = true);
                }
                else
                {
                    items.ForEach(x => x.IsChecked = false);
                }
            }
        }

        RelayCommand selectPRMDevicesCommand;
        /// <summary>
        /// Gets the PRM Devices command.
        /// </summary>
        /// <value>Gets the PRM Devices command.</value>
        public RelayCommand SelectPRMDevicesCommand
        {
            get
            {
                selectPRMDevicesCommand = selectPRMDevicesCommand ?? new RelayCommand(SelectPRMDevices);
                return selectPRMDevicesCommand;
            }
        }

        /// <summary>
        /// Same pattern, driven by ShowPRMDevice and matching the "PRM Profibus DP" type.
        /// </summary>
        private void SelectPRMDevices()
        {
            var items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "PRM Profibus DP").ToList();
            if (items != null && items.Any())
            {
                if (ShowPRMDevice)
                {
                    items.ForEach(x => x.IsChecked = true);
                }
                else
                {
                    items.ForEach(x => x.IsChecked = false);
                }
            }
        }

        RelayCommand selectEthernetNetworkCommand;
        /// <summary>
        /// Gets the Ethernet Network command.
        /// </summary>
        /// <value>Gets the Ethernet Network command.</value>
        public RelayCommand SelectEthernetNetworkCommand
        {
            get
            {
                selectEthernetNetworkCommand = selectEthernetNetworkCommand ?? new RelayCommand(SelectEthernetNetwork);
                return selectEthernetNetworkCommand;
            }
        }

        /// <summary>
        /// Same pattern, driven by ShowEthernetNetwork and matching the "Ethernet Network" type.
        /// </summary>
        private void SelectEthernetNetwork()
        {
            var items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "Ethernet Network").ToList();
            if (items != null && items.Any())
            {
                if (ShowEthernetNetwork)
                {
                    items.ForEach(x => x.IsChecked = true);
                }
                else
                {
                    items.ForEach(x => x.IsChecked = false);
                }
            }
        }

        RelayCommand selectDeviceIOCommand;
        /// <summary>
        /// Gets the Device IO command.
        /// </summary>
        /// <value>Gets the Device IO command.</value>
        public RelayCommand SelectDeviceIOCommand
        {
            get
            {
                selectDeviceIOCommand = selectDeviceIOCommand ?? new RelayCommand(SelectDeviceIO);
                return selectDeviceIOCommand;
            }
        }

        /// <summary>
        /// One flag covers two equipment types, so toggling ShowDeviceIO checks or unchecks both
        /// the Modbus TCP and the Ethernet IP device-IO items together.
        /// </summary>
        private void SelectDeviceIO()
        {
            var items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel &&
                                                (item.Type == "Modbus TCP Device-IO" ||
                                                 item.Type == "Ethernet IP Device-IO")).ToList();
            if (items != null && items.Any())
            {
                if (ShowDeviceIO)
                {
                    items.ForEach(x => x.IsChecked = true);
                }
                else
                {
                    items.ForEach(x => x.IsChecked = false);
                }
            }
        }

        RelayCommand selectSTBIslandCommand;
        /// <summary>
        /// Gets the STB Island command.
        /// </summary>
        /// <value>Gets the STB Island command.</value>
        public RelayCommand SelectSTBIslandCommand
        {
            get
            {
                selectSTBIslandCommand = selectSTBIslandCommand ?? new RelayCommand(SelectSTBIslands);
                return selectSTBIslandCommand;
            }
        }

        /// <summary>
        /// The flag name differs from the item type here: ShowAdvantys controls the items whose
        /// Type is "STB Island".
        /// </summary>
        private void SelectSTBIslands()
        {
            var items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "STB Island").ToList();
            if (items != null && items.Any())
            {
                if (ShowAdvantys)
                {
                    items.ForEach(x => x.IsChecked = true);
                }
                else
                {
                    items.ForEach(x => x.IsChecked = false);
                }
            }
        }

        bool showController;
        [RaisePropertyChanged]
        public bool ShowController
        {
            get { return showController; }
            // Each Show setter raises the change notification only when the value actually
            // changes. Assigning the current value is therefore silent.
            set
            {
                if (showController != value)
                {
                    showController = value;
                    RaiseViewModelPropertyChanged("ShowController");
                }
            }

        }

        bool showStationNode;


        [RaisePropertyChanged]
        public bool ShowStationNode
        {
            get
            {
                return showStationNode;
            }
            set
            {
                if (showStationNode != value)
                {
                    showStationNode = value;
                    RaiseViewModelPropertyChanged("ShowStationNode");
                }
            }        
        }

        bool showPRMDevice;

        [RaisePropertyChanged]
        public bool ShowPRMDevice
        {
            get
            {
                return showPRMDevice;
            }
            set
            {
                if (showPRMDevice != value)
                {
                    showPRMDevice = value;
                    RaiseViewModelPropertyChanged("ShowPRMDevice");
                }
            }   
        }

        bool showEthernetNetwork;

        [RaisePropertyChanged]
        public bool ShowEthernetNetwork
        {
            get
            {
                return showEthernetNetwork;
            }
            set
            {
                if (showEthernetNetwork != value)
                {
                    showEthernetNetwork = value;
                    RaiseViewModelPropertyChanged("ShowEthernetNetwork");
                }
            }      
        }

        bool showDeviceIO;

        [RaisePropertyChanged]
        public bool ShowDeviceIO
        {
            get
            {
                return showDeviceIO;
            }
            set
            {
                if (showDeviceIO != value)
                {
                    showDeviceIO = value;
                    RaiseViewModelPropertyChanged("ShowDeviceIO");
                }
            }
        }

        bool showAdvantys;

        [RaisePropertyChanged]
        public bool ShowAdvantys
        {
            get
            {
                return showAdvantys;
            }
            set
            {
                if (showAdvantys != value)
                {
                    showAdvantys = value;
                    RaiseViewModelPropertyChanged("ShowAdvantys");
                }
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification. It is set only by
        /// OnRootSelectionChanged when the root folder is checked or unchecked.
        /// </summary>
        public bool IsTopologyRootSelected { get; set; }

        /// <summary>
        /// Raised with this view model as sender after the root folder's selection changes. The
        /// bool carries the new enable state.
        /// </summary>
        public event RootNodeSelectionChanged OnRootNodeSelectionChanged;

        public delegate void RootNodeSelectionChanged(object sender, bool enable);

        #endregion

        #region Catalog


        /// <summary>
        /// Gets the plain catalog items.
        /// </summary>
        public IList<CatalogItemViewModel> PlainCatalogItems
        {
            get
            {
                // Lazily created, so PlainCatalogItems is never null. It holds every folder and
                // equipment model in depth-first order, parents before children, including the
                // root folder.
                return this.plainCatalogItems ?? (this.plainCatalogItems = new List<CatalogItemViewModel>());
            }
        }

        IList<CatalogItemViewModel> plainCatalogItems;

        /// <summary>
        /// Gets the Items.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<CatalogHierarchyViewModel> Items
        {
            get { return hierarchyItems; }
            set
            {
                // Notification fires only when a different collection instance is assigned; adding
                // roots to the existing collection does not go through this setter.
                if (hierarchyItems != value)
                {
                    hierarchyItems = value;
                    RaiseViewModelPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// Hierarchy
        /// </summary>
        ObservableCollection<CatalogHierarchyViewModel> hierarchyItems;

        /// <summary>
        /// The catalog element's first child becomes the single root of the tree. A null catalog or
        /// one with no child elements leaves Items empty.
        /// </summary>
        public CatalogViewModel(IViewFrame frame, XElement Catalog)
            : base(frame)
        {
            // The backing fields already default to false, so these assignments raise no change
            // notifications. They only make the starting state explicit.
            ShowController = false;
            ShowStationNode = false;
            ShowPRMDevice = false;
            ShowEthernetNetwork = false;
            ShowDeviceIO = false;
            ShowAdvantys = false;

            Items = new ObservableCollection<CatalogHierarchyViewModel>();
            IsTopologyRootSelected = false;

            // The Select calls run after loading and while every flag is false. As a result, every
            // equipment item of the six known types starts unchecked, whatever state loading left
            // them in.
            LoadCatalog(Catalog);
            SelectController();
            SelectStationNode();
            SelectPRMDevices();
            SelectEthernetNetwork();
            SelectDeviceIO();
            SelectSTBIslands();
        }

        /// <summary>
        /// Loads the new catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        public void LoadCatalog(XElement catalog)
        {
            // Nothing is cleared first. A second call adds another root to Items and appends its
            // nodes to PlainCatalogItems alongside the earlier ones.
            if (catalog != null)
            {
                if (!catalog.HasElements)
                    return;
                LoadHierarchy(catalog);
            }
        }


        /// <summary>
        /// Builds a fresh reply on each call. The six flags are copied as they stand, and the
        /// record lists start empty and are filled only from equipment items that are currently
        /// checked.
        /// </summary>
        public TopologyExplorerReply GetTopologyReply()
        {
            var reply = new TopologyExplorerReply();

            reply.ShowController = ShowController;
            reply.ShowStationNode = ShowStationNode;
            reply.ShowPRMDevice = ShowPRMDevice;
            reply.ShowEthernetNetwork = ShowEthernetNetwork;
            reply.ShowDeviceIO = ShowDeviceIO;
            reply.ShowAdvantys = ShowAdvantys;
            reply.SelectedControllerRecords = new List<FoundationEssentials.Reporting.TopologyEntityRecord>();
            reply.SelectedStationNodeRecords = new List<FoundationEssentials.Reporting.StationNodeRecord>();
            reply.SelectedPRMRecords = new List<FoundationEssentials.Reporting.TopologyEntityRecord>();
            reply.SelectedEthernetNetworkRecords = new List<FoundationEssentials.Reporting.EthernetNetworkRecord>();
            reply.SelectedDeviceIORecords = new List<FoundationEssentials.Reporting.DeviceIORecord>();
            reply.SelectedSTBIslandRecords = new List<FoundationEssentials.Reporting.TopologyEntityRecord>();

            // The filter keeps only equipment items whose IsChecked compares equal to true.
            // Folders, including the root, never produce records.
            foreach (var item in PlainCatalogItems.Where(item => (item is CatalogEquipmentViewModel) && item.IsChecked == true))
            {
                // Each record takes the item's Id and its displayed name. The property that
                // receives the name differs by record type: Identifier, StationNodeName or
                // Instance.
                switch (item.Type)
                {
                    case "Controller":
                        FoundationEssentials.Reporting.TopologyEntityRecord record = new FoundationEssentials.Reporting.TopologyEntityRecord();
                        record.Id = item.Id;
                        record.Identifier = item.NameToShow;
                        reply.SelectedControllerRecords.Add(record);
                        break;
                    case "Station Node":
                        FoundationEssentials.Reporting.StationNodeRecord stationNodeRecord = new FoundationEssentials.Reporting.StationNodeRecord();
                        stationNodeRecord.Id = item.Id;
                        stationNodeRecord.StationNodeName = item.NameToShow;
                        reply.SelectedStationNodeRecords.Add(stationNodeRecord);
                        break;
                    case "PRM Profibus DP":
                        FoundationEssentials.Reporting.TopologyEntityRecord prmRecord = new FoundationEssentials.Reporting.TopologyEntityRecord();
                        prmRecord.Id = item.Id;
                        prmRecord.Identifier = item.NameToShow;
                        reply.SelectedPRMRecords.Add(prmRecord);
                        break;
                    case "Ethernet Network":
                        FoundationEssentials.Reporting.EthernetNetworkRecord ethernetRecord = new FoundationEssentials.Reporting.EthernetNetworkRecord();
                        ethernetRecord.Id = item.Id;
                        ethernetRecord.Instance = item.NameToShow;
                        reply.SelectedEthernetNetworkRecords.Add(ethernetRecord);
                        break;
                    // Both device-IO types are written into the same SelectedDeviceIORecords list.
                    // For example, one checked Modbus TCP item and one checked Ethernet IP item
                    // give a list of two.
                    case "Modbus TCP Device-IO":
                        FoundationEssentials.Reporting.DeviceIORecord deviceRecord = new FoundationEssentials.Reporting.DeviceIORecord();
                        deviceRecord.Id = item.Id;
                        deviceRecord.Identifier = item.NameToShow;
                        reply.SelectedDeviceIORecords.Add(deviceRecord);
                        break;
                    case "Ethernet IP Device-IO":
                        FoundationEssentials.Reporting.DeviceIORecord deviceEipRecord = new FoundationEssentials.Reporting.DeviceIORecord();
                        deviceEipRecord.Id = item.Id;
                        deviceEipRecord.Identifier = item.NameToShow;
                        reply.SelectedDeviceIORecords.Add(deviceEipRecord);
                        break;
                    case "STB Island":
                        FoundationEssentials.Reporting.TopologyEntityRecord stbRecord = new FoundationEssentials.Reporting.TopologyEntityRecord();
                        stbRecord.Id = item.Id;
                        stbRecord.Identifier = item.NameToShow;
                        reply.SelectedSTBIslandRecords.Add(stbRecord); break;

                    // Checked equipment whose Type matches none of the cases is silently left out
                    // of the reply.
                    default: break;

                }
            }
            return reply;
        }

        // load the hierarchy data
        private void LoadHierarchy(XContainer catalog)
        {
            // Only the first child element of the catalog is read. Any sibling elements after it
            // are not loaded.
            CatalogHierarchyViewModel TopO = GetRootViewModel(catalog.Elements().FirstOrDefault());

            if (TopO != null)
            {
                // The root is expanded and checked before being added, so the tree opens showing
                // the root's children with the root ticked.
                TopO.IsExpanded = true;
                TopO.IsChecked = true;
                Items.Add(TopO);
            }
        }

        void CheckHierarchy(CatalogHierarchyViewModel node)
        {
            foreach (var child in node.Items)
            {
                CheckHierarchy(child); 
            }
        }

        CatalogHierarchyViewModel GetRootViewModel(XElement xmlElement)
        {
            CatalogFolderViewModel catalog = GetFolderViewModel(null, xmlElement);
            // The display name is replaced with "Root" after GetFolderViewModel has set it from
            // the element's Identifier. The IsRoot mark is what OnRootSelectionChanged tests to
            // tell the root apart from other folders.
            catalog.NameToShow = "Root";
            catalog.IsRoot = true;
            GraphicDesign design = new GraphicDesign(typeof(CatalogFolderViewModel), typeof(CatalogFolderViewModel), "TwsFolder");
            catalog.GraphicDesign = design;
            return catalog;
        }

        /// <summary>
        /// Handler subscribed on every folder and equipment model during loading. The sender tells
        /// which kind of node changed.
        /// </summary>
        private void OnRootSelectionChanged(object sender, bool enable)
        {
            CatalogFolderViewModel rootNode = sender as CatalogFolderViewModel;
            if (rootNode != null)
            {
                // Unchecking the root clears all six flags but does not change any item's check
                // state here. Checking the root only sets IsTopologyRootSelected and leaves the
                // flags as they are.
                if (rootNode.IsRoot)
                {
                    if (enable)
                    {
                        IsTopologyRootSelected = true;
                    }
                    else
                    {
                        IsTopologyRootSelected = false;
                        ShowController = false;
                        ShowStationNode = false;
                        ShowPRMDevice = false;
                        ShowEthernetNetwork = false;
                        ShowDeviceIO = false;
                        ShowAdvantys = false;
                    }
                    // Listeners hear about root changes only. Changes on other folders or on
                    // equipment only recompute the flags.
                    if (OnRootNodeSelectionChanged != null)
                    {
                        OnRootNodeSelectionChanged(this, enable);
                    }
                }
                else
                {
                    // A non-root folder changing can alter the check state of equipment below it,
                    // so the flags are recomputed from the whole flat list.
                    HandleNodeSelection();
                }
            }
            else if (sender is CatalogEquipmentViewModel)
            {
                HandleNodeSelection();
            }
        }


        /// <summary>
        /// Each flag becomes true when at least one item of its type is checked and false when none
        /// are. For example, with three controllers and one checked, ShowController becomes true.
        /// </summary>
        private void HandleNodeSelection()
        {
            if (PlainCatalogItems != null)
            {
                var items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "Controller").ToList();
                // If the catalog has no items of a type, that type's flag is left unchanged rather
                // than reset to false.
                if (items != null && items.Any())
                {
                    if (items.Any(x => x.IsChecked == true))
                    {
                        ShowController = true;
                    }
                    else
                    {
                        ShowController = false;
                    }
                }

                items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "Station Node").ToList();
                if (items != null && items.Any())
                {
                    if (items.Any(x => x.IsChecked == true))
                    {
                        ShowStationNode = true;
                    }
                    else
                    {
                        ShowStationNode = false;
                    }
                }

                items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "PRM Profibus DP").ToList();
                if (items != null && items.Any())
                {
                    if (items.Any(x => x.IsChecked == true))
                    {
                        ShowPRMDevice = true;
                    }
                    else
                    {
                        ShowPRMDevice = false;
                    }
                }

                items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "Ethernet Network").ToList();
                if (items != null && items.Any())
                {
                    if (items.Any(x => x.IsChecked == true))
                    {
                        ShowEthernetNetwork = true;
                    }
                    else
                    {
                        ShowEthernetNetwork = false;
                    }
                }

                // Both device-IO types share ShowDeviceIO, so one checked item of either type sets
                // it to true.
                items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel &&
                                               (item.Type == "Modbus TCP Device-IO" ||
                                                item.Type == "Ethernet IP Device-IO")).ToList();
                if (items != null && items.Any())
                {
                    if (items.Any(x => x.IsChecked == true))
                    {
                        ShowDeviceIO = true;
                    }
                    else
                    {
                        ShowDeviceIO = false;
                    }
                }

                // STB Island items drive ShowAdvantys, matching the type used in SelectSTBIslands.
                items = PlainCatalogItems.Where(item => item is CatalogEquipmentViewModel && item.Type == "STB Island").ToList();
                if (items != null && items.Any())
                {
                    if (items.Any(x => x.IsChecked == true))
                    {
                        ShowAdvantys = true;
                    }
                    else
                    {
                        ShowAdvantys = false;
                    }
                }
            }
        }

        /// <summary>
        /// Recursively builds the folder for xmlElement and everything below it. It returns the
        /// folder and, when a parent is given, also attaches the folder to that parent.
        /// </summary>
        CatalogFolderViewModel GetFolderViewModel(CatalogFolderViewModel parent, XElement xmlElement)
        {
            CatalogFolderViewModel catalog = GenerateFolderViewModel(XCatalog.GetValue(xmlElement, "Identifier"));

            catalog.Description = XCatalog.GetValue(xmlElement, "Description");

            // Subscribing here means every folder, the root included, reports its selection
            // changes to OnRootSelectionChanged.
            catalog.OnRootSelectionChanged += new CatalogHierarchyViewModel.RootSelectionChanged(OnRootSelectionChanged);
            // The item is added to the flat list before its children are visited, which gives
            // PlainCatalogItems its parent-before-child order.
            OnCatalogItemGenerated(catalog);

            if (parent != null)
                parent.AddItem(catalog);

            XElement children = xmlElement.Element("Children");

            // if has no child exit
            if (children == null)
                return catalog;

            // A child named "Folder" recurses as a folder. Every other element name, not only
            // "Equipment", is built as equipment.
            foreach (XElement element in children.Elements())
            {
                if (element.Name == "Folder")
                    GetFolderViewModel(catalog, element);
                else
                    GetEquipmentViewModel(catalog, element);
            }

            return catalog;
        }

        /// <summary>
        /// Single point where loaded nodes enter PlainCatalogItems. Both the folder and the
        /// equipment builders call it.
        /// </summary>
        void OnCatalogItemGenerated(CatalogItemViewModel sender)
        {
            PlainCatalogItems.Add(sender);
        }

        CatalogFolderViewModel GenerateFolderViewModel(string name)
        {
            // The folder is constructed with this view model and gets its display name from the
            // element's Identifier value.
            CatalogFolderViewModel folder = new CatalogFolderViewModel(this);
            folder.NameToShow = name;
            return folder;
        }


        /// <summary>
        /// Equipment is wired the same way as folders: it is subscribed, flattened and attached to
        /// its parent, then its sub-equipment is added recursively.
        /// </summary>
        CatalogEquipmentViewModel GetEquipmentViewModel(CatalogHierarchyViewModel parent, XElement xmlElement)
        {
            CatalogEquipmentViewModel catalog = GenerateEquipmentViewModel(xmlElement);

            catalog.OnRootSelectionChanged += new CatalogHierarchyViewModel.RootSelectionChanged(OnRootSelectionChanged);
            OnCatalogItemGenerated(catalog);

            if (parent != null)
                parent.AddItem(catalog);

            XElement children = xmlElement.Element("Children");

            // if there is any subequipment
            if (children != null)
            {
                // Unlike in folders, only children named exactly "Equipment" are followed here, so
                // any other child element under equipment is ignored.
                foreach (XElement node in children.Elements().Where(node => node.Name == "Equipment"))
                {
                    GetEquipmentViewModel(catalog, node);
                }
            }

            return catalog;
        }

        CatalogEquipmentViewModel GenerateEquipmentViewModel(XElement xmlElement)
        {
            string templateAttribute = XCatalog.GetValue(xmlElement, "Template");
            // The Template value is split on '|'. Template takes the first piece and Version the
            // last. For example, "A|B" gives Template "A" and Version "B", while "A" with no
            // separator gives "A" for both.
            string[] templateData = templateAttribute.Split('|');
            CatalogEquipmentViewModel viewModel = new CatalogEquipmentViewModel(this);
            // Convert.ToInt64 turns a null string into 0 and throws a FormatException for
            // non-numeric text.
            viewModel.Id = Convert.ToInt64(XCatalog.GetAttributeValue(xmlElement, "ID"));
            // Only the last dot-separated segment is kept. For example, "X.Y.Controller" becomes
            // "Controller", which is the form the type filters and the reply switch compare
            // against.
            viewModel.Type = XCatalog.GetAttributeValue(xmlElement, "Type").Split('.').LastOrDefault();
            viewModel.NameToShow = XCatalog.GetValue(xmlElement, "Identifier");
            viewModel.Template = templateData.FirstOrDefault();
            viewModel.Version = templateData.LastOrDefault();
            viewModel.Description = XCatalog.GetValue(xmlElement, "Description");
            // The source element is kept on the model as OriginalXml.
            viewModel.OriginalXml = xmlElement;
            return viewModel;
        }
        #endregion
    }
}
