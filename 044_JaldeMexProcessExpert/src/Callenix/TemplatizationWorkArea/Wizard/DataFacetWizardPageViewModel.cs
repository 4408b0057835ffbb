/*
 * First page of the supervision data facet wizard, holding a tree of data elements rooted at the
 * facet identifier. When loaded from anywhere but its own sub-page, it merges the elements that
 * the previous page connects through the HMI interface into the tree. Each element's pin path,
 * split at backslashes, becomes nested untyped nodes ending in a typed variable node. Elements no
 * longer connected are then pruned together with any ancestors left empty. Typed node names are
 * made unique across the tree. GetParameter walks the tree and matches typed nodes against the
 * hidden sub-page's first variable group to build the creation parameter. The sub-page reads and
 * clears IsSelectionChanged.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization.Source.Transient;
using JaldeMex.ProcessExpert.Templatization.Wizard;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.WizardViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    public class DataFacetWizardPageViewModel : TemplateWizardPageBaseViewModel, IFacetCreationParameterProvider
    {
        /// <summary>
        /// Frame passed on to every tree node and to the facet item view model created by this
        /// page.
        /// </summary>
        private IViewFrame parentFrame;

        private string displayName;

        /// <summary>
        /// Raises a change only when the value differs; the sub-page overwrites it with a "(2 of
        /// 2)" label and LoadPage resets it.
        /// </summary>
        [RaisePropertyChanged()]
        public override string DisplayName
        {
            get
            {
                return this.displayName;
            }
            set
            {
                if (displayName != value)
                {
                    displayName = value;
                    this.RaiseViewModelPropertyChanged("DisplayName");
                }
            }
        }

        public string TitleText
        {
            get
            {
                // Reads FacetItemViewModel, so it is meaningful only after
                // CreateFacetItemViewModel has run.
                return this.FacetItemViewModel.Identifier + ": Add Supervision Data Elements";
            }
        }

        /// <summary>
        /// In the shown code only AddRoot adds to this list, and only when it is empty, so it holds
        /// the single root; the actual tree lives in that root's DataFacetsCollection.
        /// </summary>
        public List<VjcDataFacetElementViewModelBase> DataFacetElements
        {
            get;
            private set;
        }

        private VjcDataFacetElementViewModelBase selectedDataFacetItem;

        /// <summary>
        /// This item is left out by GetAllTagIdentifiersExceptSelected.
        /// </summary>
        [RaisePropertyChanged()]
        public VjcDataFacetElementViewModelBase SelectedDataFacetItem
        {
            get
            {
                return this.selectedDataFacetItem;
            }
            set
            {
                if (this.selectedDataFacetItem != value)
                {
                    this.selectedDataFacetItem = value;
                    this.RaiseViewModelPropertyChanged("SelectedDataFacetItem");
                }
            }
        }

        /// <summary>
        /// Gets value indicating whether the selection has been changed
        /// </summary>
        public bool IsSelectionChanged { get; set; }

        public DataFacetWizardPageViewModel(IViewFrame frame)
            : base(frame)
        {
            // Initial label; LoadPage sets the same text again each time the page loads.
            this.DisplayName = VjcTemplatizationTexts.WizardSupervisionDataFacet + " (1 of 2)";
            this.parentFrame = frame;
            this.TabNumber = 50;
            this.DataFacetElements = new List<VjcDataFacetElementViewModelBase>();
            // The configure page is added as the first sub-page with its tab hidden. GetParameter
            // and the identifier-changed handler both find it through SubPages.
            this.SubPages.Add(new VjcConfigureDataElementConnectionsWizardPageViewModel(frame)
            { ParentPage = this, IsTabHidden = true });
        }

        /// <summary>
        /// Adds the root item to the tree
        /// </summary>
        private void AddRoot()
        {
            // The guard makes repeat loads neither add a second root nor subscribe the identifier
            // handler a second time.
            if (!this.DataFacetElements.Any())
            {
                // The root is named after the facet identifier and has a null type. It is
                // therefore left out of the identifier lists, the pruning checks and GetParameter,
                // and CanDeleteTag is false.
                VjcDataFacetElementRootViewModel rootItem = new VjcDataFacetElementRootViewModel(this.FacetItemViewModel.Identifier, null, true, this, null, this.parentFrame) { CanAddTag = true, CanDeleteTag = false };
                this.DataFacetElements.Add(rootItem);
                rootItem.IsExpanded = true;

                // Keeps the root's name and the sub-page's first variable group name equal to the
                // facet identifier whenever the identifier changes.
                this.FacetItemViewModel.FacetIdentifierChanged += (sender, args) =>
                {
                    TemplateWizardFacetItemViewModel facetItem = sender as TemplateWizardFacetItemViewModel;
                    if (facetItem != null)
                    {
                        // Change the name of root element equipment
                        VjcDataFacetElementViewModelBase rootElement = this.DataFacetElements.FirstOrDefault();
                        if (rootElement != null)
                        {
                            rootElement.ElementName = facetItem.Identifier;
                        }

                        // Change the name of Equipment under Configured Element Group
                        ConfigureElementWizardPageViewModel configureElementsPage = this.SubPages.FirstOrDefault() as ConfigureElementWizardPageViewModel;
                        if (configureElementsPage != null)
                        {
                            VjcDataWizardConfigureElementViewModel parameterProvider = configureElementsPage.ConfigureElementViewModel as VjcDataWizardConfigureElementViewModel;
                            if (parameterProvider != null)
                            {
                                // Only the first group is renamed, matching the single group
                                // GetParameter reads.
                                WizardConfigureElementVariableGroupViewModel variableTags = parameterProvider.ElementVariableGroups.FirstOrDefault();
                                if (variableTags != null)
                                {
                                    variableTags.Name = facetItem.Identifier;
                                }
                            }
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Loads the facet elements
        /// </summary>
        private void LoadDataFacets()
        {
            // Nothing is loaded if the previous page is not a configure-element page or has not
            // built its view model yet.
            ConfigureElementWizardPageViewModel configElementsViewModel = this.PreviousPageViewModel as ConfigureElementWizardPageViewModel;
            if (configElementsViewModel != null && configElementsViewModel.ConfigureElementViewModel != null)
            {
                VjcDataFacetElementViewModelBase rootFacetElement = this.DataFacetElements.FirstOrDefault();
                if (rootFacetElement != null)
                {
                    // Only elements connected through the HMI interface connection type are taken.
                    IEnumerable<WizardConfigureElementVariableViewModel> connectedItems = configElementsViewModel.ConfigureElementViewModel.GetWizardItemViewModelsFromConnectionType(Strings.ConnectionTypeInterfaceHMI);
                    foreach (var item in connectedItems)
                    {
                        // Items without an "Interface" property or a selected interface add no
                        // node, but they stay in connectedItems and still count as connected
                        // during pruning below.
                        var connectionPropertyViewModel = item.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals("Interface")) as InterfaceConnectionTypePropertyViewModel;
                        if (connectionPropertyViewModel != null && connectionPropertyViewModel.SelectedInterface != null)
                        {
                            // Example: the pin name "Area\Unit\Temp" gives ["Area", "Unit",
                            // "Temp"], so the untyped nodes Area and Unit are nested under the
                            // root and a variable node is added under Unit. That variable node is
                            // named after item.Name, not "Temp".
                            string[] tags = item.GetCalculatedPinName(item, "\\", string.Empty).Split('\\');
                            VjcDataFacetElementViewModelBase parentTreeItem = rootFacetElement;
                            for (int index = 0; index < tags.Length; index++)
                            {
                                // Last tag, create facet variable and add configured element variable to this item
                                if (index == tags.Length - 1)
                                {
                                    // The leaf gets a variable type, can add tags, cannot be
                                    // deleted, and keeps the source item as its
                                    // ControlInterfaceViewmodel.
                                    CreateFacetElementViewModel(item.Name, VjcTemplatizationTexts.VariableTag, parentTreeItem, true, false, item);
                                }
                                else
                                {
                                    // An existing child with the same name is returned instead of
                                    // being duplicated, so items sharing a path prefix share those
                                    // nodes.
                                    parentTreeItem = CreateFacetElementViewModel(tags[index], null, parentTreeItem, index == tags.Length - 1, false);
                                }
                            }
                        }
                    }

                    // Runs after the merge so nodes just added or reused are checked against the
                    // same connected set.
                    RemoveDisconnectedItems(connectedItems);
                }
            }
        }

        /// <summary>
        /// Removes the disconnected items
        /// </summary>
        /// <param name="connectedItems">The connected items</param>
        private void RemoveDisconnectedItems(IEnumerable<WizardConfigureElementVariableViewModel> connectedItems)
        {
            // Matches are collected first and removed afterwards, so no collection is modified
            // while it is being enumerated.
            var itemsToRemove = new List<VjcDataFacetElementViewModelBase>();
            // First() requires a root; the only caller has already checked that one exists.
            this.GetDisconnectedItems(connectedItems, itemsToRemove, this.DataFacetElements.First().DataFacetsCollection);
            foreach (VjcDataFacetElementViewModelBase item in itemsToRemove)
            {
                item.Parent.DataFacetsCollection.Remove(item);
                // Example: removing Temp from root > Area > Unit > Temp removes Unit if it is now
                // empty, then Area if it is empty, and stops at the root.
                this.RemoveParentItems(item.Parent);
            }
        }

        private void RemoveParentItems(VjcDataFacetElementViewModelBase item)
        {
            // A node is removed only if it has a parent and no children left.
            if (item.Parent != null && item.DataFacetsCollection.Count == 0)
            {
                item.Parent.DataFacetsCollection.Remove(item);
            }

            // Recursion stops once the parent is the root, so the root itself is never removed.
            if (item.Parent != null && !(item.Parent is VjcDataFacetElementRootViewModel))
            {
                this.RemoveParentItems(item.Parent);
            }
        }

        /// <summary>
        /// Gets the disconnected items
        /// </summary>
        /// <param name="connectedItems">The collection of connected item</param>
        /// <param name="toRemove">The collection of FacetElements to be removed</param>
        /// <param name="collection">The collection of Facet elements</param>
        private void GetDisconnectedItems(IEnumerable<WizardConfigureElementVariableViewModel> connectedItems, List<VjcDataFacetElementViewModelBase> toRemove, IEnumerable<VjcDataFacetElementViewModelBase> collection)
        {
            foreach (var dataFacetElement in collection)
            {
                // DataFacetElement should not be root, should contain the type and should have a parent
                if (!dataFacetElement.CanDeleteTag && !string.IsNullOrWhiteSpace(dataFacetElement.Type))
                {
                    // A renamed node is matched by its OriginalName, because connected item names
                    // are the unaltered ones. The connected item's parent name must also equal the
                    // node's parent name.
                    if (!string.IsNullOrWhiteSpace(dataFacetElement.OriginalName))
                    {
                        if (!connectedItems.Any(x => x.Name.Equals(dataFacetElement.OriginalName) && x.Parent.Name.Equals(dataFacetElement.Parent.ElementName)))
                        {
                            toRemove.Add(dataFacetElement);
                        }
                    }
                    else if (!connectedItems.Any(x => x.Name.Equals(dataFacetElement.ElementName) && x.Parent.Name.Equals(dataFacetElement.Parent.ElementName)))
                    {
                        toRemove.Add(dataFacetElement);
                    }
                }

                // Every node is descended into, including nodes that are not candidates, so typed
                // nodes under untyped path nodes are reached.
                this.GetDisconnectedItems(connectedItems, toRemove, dataFacetElement.DataFacetsCollection);
            }
        }

        /// <summary>
        /// Validates the identifier of the element
        /// </summary>
        /// <param name="inputString">The input string</param>
        /// <returns>The generated or validated identifier</returns>
        private string ValidateIdentifier(string inputString)
        {
            // Strips '.' and '$'; for example, "Tank.Level$" becomes "TankLevel".
            Regex regexp = new Regex(@"[.$]");
            inputString = regexp.Replace(inputString, string.Empty);
            List<string> allElementIdentifiers = new List<string>();
            // The list holds only typed node names, so a variable may share a name with an untyped
            // path node.
            this.GetAllIdentifiers(allElementIdentifiers);
            if (allElementIdentifiers.Contains(inputString))
            {
                // Called only on a collision, so a name that is already free is returned after
                // stripping alone.
                inputString = Domain.GenerateIdentifier(inputString, allElementIdentifiers, false);
            }

            return inputString;
        }

        /// <summary>
        /// Creates the element view model
        /// </summary>
        /// <param name="name">The name of the element</param>
        /// <param name="type">The type of the element</param>
        /// <param name="parent">The parent element</param>
        /// <param name="canAddTag">Gets or sets a value indicating whether can add tag</param>
        /// <param name="canDeleteTag">Gets or sets a value indicating whether the tag can be deleted</param>
        /// <param name="controlInterfaceViewmodel">The control interface viewmodel</param>
        /// <returns>The facet element</returns>
        private VjcDataFacetElementViewModel CreateFacetElementViewModel(string name, string type, VjcDataFacetElementViewModelBase parent, bool canAddTag, bool canDeleteTag, WizardConfigureElementVariableViewModel controlInterfaceViewmodel = null)
        {
            // Operator precedence reads this as (OriginalName set and equal) OR ElementName equal,
            // so a child is reused when either of its names matches.
            VjcDataFacetElementViewModelBase dataFacetItem = parent.DataFacetsCollection.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x.OriginalName) && x.OriginalName.Equals(name) || x.ElementName.Equals(name));
            if (dataFacetItem == null)
            {
                string validatedName = name;
                // Only typed nodes are validated; path node names are kept exactly as they appear
                // in the pin path.
                if (!string.IsNullOrWhiteSpace(type)) // Validate is variable
                {
                    validatedName = this.ValidateIdentifier(name);
                }

                dataFacetItem = new VjcDataFacetElementViewModel(validatedName, type, false, this, parent, this.parentFrame) { CanAddTag = canAddTag, CanDeleteTag = canDeleteTag };
                (dataFacetItem as VjcDataFacetElementViewModel).ControlInterfaceViewmodel = controlInterfaceViewmodel;
                // OriginalName is recorded only when validation changed the name; the lookup above
                // and GetDisconnectedItems rely on it.
                if (!validatedName.Equals(name)) // populates only invalid names of variable tags, this will remain null for Control and Equipments
                {
                    (dataFacetItem as VjcDataFacetElementViewModel).OriginalName = name;
                }

                parent.DataFacetsCollection.Add(dataFacetItem);
            }

            return dataFacetItem as VjcDataFacetElementViewModel;
        }

        /// <summary>
        /// Generates unique identifier based on etymon
        /// </summary>
        /// <param name="etymon">The name from which identifier need to be derived</param>
        /// <returns>The unique identifier</returns>
        public string GenerateUniqueIdentifier(string etymon)
        {
            // Uses the same set of typed names as ValidateIdentifier, with the selected item
            // included.
            List<string> allElementIdentifiers = new List<string>();
            this.GetAllIdentifiers(allElementIdentifiers);
            return Domain.GenerateIdentifier(etymon, allElementIdentifiers, false);
        }

        /// <summary>
        /// Get all tag identifiers
        /// </summary>
        /// <returns>The collection of identifies</returns>
        public List<string> GetAllTagIdentifiersExceptSelected()
        {
            // The selected item is excluded by reference, so renaming it does not collide with its
            // own current name.
            List<string> inputList = new List<string>();
            VjcDataFacetElementViewModelBase dataFacetItem = this.DataFacetElements.FirstOrDefault();
            if (dataFacetItem != null)
            {
                this.AddIdentifiers(inputList, dataFacetItem, true);
            }

            return inputList;
        }

        /// <summary>
        /// Gets all the facets identifers
        /// </summary>
        /// <param name="inputList">The input list</param>
        private void GetAllIdentifiers(List<string> inputList)
        {
            // With no root the list is left empty.
            VjcDataFacetElementViewModelBase dataFacetItem = this.DataFacetElements.FirstOrDefault();
            if (dataFacetItem != null)
            {
                this.AddIdentifiers(inputList, dataFacetItem);
            }
        }

        /// <summary>
        /// Add identifiers to the list
        /// </summary>
        /// <param name="inputList">The identifier list</param>
        /// <param name="item">The item to add</param>
        /// <param name="ignoreSelected">Ignore selected item</param>
        private void AddIdentifiers(List<string> inputList, VjcDataFacetElementViewModelBase item, bool ignoreSelected = false)
        {
            // Depth-first: a node's name is added before its descendants' names, and untyped nodes
            // are skipped although their children are still visited.
            foreach (VjcDataFacetElementViewModelBase facetItem in item.DataFacetsCollection)
            {
                if (!string.IsNullOrWhiteSpace(facetItem.Type))
                {
                    if (ignoreSelected)
                    {
                        if (this.SelectedDataFacetItem != facetItem)
                        {
                            inputList.Add(facetItem.ElementName);
                        }
                    }
                    else
                    {
                        inputList.Add(facetItem.ElementName);
                    }
                }

                this.AddIdentifiers(inputList, facetItem, ignoreSelected);
            }
        }

        /// <summary>
        ///  Invokes each time when the page is loaded
        /// </summary>
        public override void LoadPage()
        {
            // Restores the label that the sub-page changed to "(2 of 2)".
            this.DisplayName = VjcTemplatizationTexts.WizardSupervisionDataFacet + " (1 of 2)";
            // Returning from the sub-page leaves the tree as the user edited it; arriving from any
            // other page merges in the current connections and prunes stale ones.
            if (!(this.PreviousPageViewModel is VjcConfigureDataElementConnectionsWizardPageViewModel))
            {
                this.AddRoot();
                this.LoadDataFacets();
            }

            this.EnableNext = true;
        }

        /// <summary>
        /// Creates facet item view model
        /// </summary>
        /// <param name="identifier">The identifier of the facet</param>
        /// <param name="version">The facet version</param>
        /// <param name="location">The location of the facet</param>
        public override void CreateFacetItemViewModel(string identifier, string version, string location)
        {
            // The "_CD" suffix is added only to a non-blank identifier, so "Pump1" becomes
            // "Pump1_CD" while a blank one is kept as is. The location is the given location
            // combined with the "Supervision Services\Supervision Data" subpath.
            this.FacetItemViewModel = new TemplateWizardFacetItemViewModel(this, this.parentFrame)
            {
                Type = VjcTemplatizationTexts.WizardSupervisionDataFacet,
                Identifier = (string.IsNullOrWhiteSpace(identifier)) ? identifier : identifier + "_CD",
                Version = version,
                Location = Path.Combine(location, "Supervision Services\\Supervision Data"),
                FacetExtension = "_CD",
                FacetSubPath = "Supervision Services\\Supervision Data"
            };
        }

        /// <summary>
        /// Gets the input parameter
        /// </summary>
        /// <returns>The facet creation parameter</returns>
        public FacetCreationParameter GetParameter()
        {
            // A hidden tab contributes no parameter at all.
            if (!this.CanDisplayTab)
            {
                return (null);
            }

            // Starts with an empty list, so callers get an empty list when there is no root, no
            // sub-page or no group.
            Vjc.Templatization.Wizard.VjcDataFacetCreationParameter parameter = new Vjc.Templatization.Wizard.VjcDataFacetCreationParameter()
            {
                ConfiguredVariableGroupElements = new List<ConfiguredElementGroupInformation>(),
            };
            VjcDataFacetElementViewModelBase dataFacetItem = this.DataFacetElements.FirstOrDefault();
            if (dataFacetItem != null)
            {
                TemplateWizardPageBaseViewModel tagAssignmentPage = this.SubPages.FirstOrDefault(x => x is VjcConfigureDataElementConnectionsWizardPageViewModel);
                if (tagAssignmentPage != null)
                {
                    // Only the first variable group of the sub-page's view model is searched.
                    var configuredTagVariablesCollection = (tagAssignmentPage as VjcConfigureDataElementConnectionsWizardPageViewModel).ConfigureElementViewModel.ElementVariableGroups.FirstOrDefault();
                    if (configuredTagVariablesCollection != null)
                    {
                        this.AddTagConfiguration(parameter, dataFacetItem, configuredTagVariablesCollection);
                    }
                }
            }

            return (parameter);
        }

        /// <summary>
        /// Adds the tag configuration
        /// </summary>
        /// <param name="facetCreationParameter">The facet creation parameters</param>
        /// <param name="tagElementViewModel">The tag element view model</param>
        /// <param name="configuredTagVariablesCollection">The configured variable collection</param>
        private void AddTagConfiguration(Vjc.Templatization.Wizard.VjcDataFacetCreationParameter facetCreationParameter, VjcDataFacetElementViewModelBase tagElementViewModel, WizardConfigureElementVariableGroupViewModel configuredTagVariablesCollection)
        {
            // Recurses through the whole tree; untyped nodes add nothing themselves, but their
            // descendants are still visited.
            foreach (VjcDataFacetElementViewModelBase item in tagElementViewModel.DataFacetsCollection)
            {
                // Variables of configured elements collection
                if (!string.IsNullOrWhiteSpace(item.Type))
                {
                    // A node contributes only if a configured item with the same name and type
                    // exists anywhere in the group.
                    var configuredTagViewModel = this.GetTagConfigurationViewModel(item.ElementName, item.Type, configuredTagVariablesCollection.VariablesCollection);
                    if (configuredTagViewModel != null)
                    {
                        var configuredElementGroupInformation = new ConfiguredElementGroupInformation();
                        configuredElementGroupInformation.Name = configuredTagViewModel.Name;
                        configuredElementGroupInformation.Type = configuredTagViewModel.Type;

                        configuredElementGroupInformation.ConfiguredElements = new List<BaseConfiguredElementInformation>();
                        ConfiguredElementGroupInformation parentConfiguredElementInformation = configuredElementGroupInformation;

                        foreach (var configureElementVariableViewModel in configuredTagViewModel.VariablesCollection.OfType<WizardConfigureElementVariableViewModel>())
                        {
                            // Each configured variable of the matched tag is passed to
                            // Domain.AddVariable together with the new group information.
                            Domain.AddVariable(parentConfiguredElementInformation, configureElementVariableViewModel);
                        }

                        // Adds one group entry per matched typed node, in depth-first tree order.
                        facetCreationParameter.ConfiguredVariableGroupElements.Add(parentConfiguredElementInformation);
                    }
                }

                this.AddTagConfiguration(facetCreationParameter, item, configuredTagVariablesCollection);
            }
        }

        /// <summary>
        /// Selects the configuration view model
        /// </summary>
        /// <param name="tagName">The tag name</param>
        /// <param name="tagType">The tag type</param>
        /// <param name="variablesCollection">The tag variable collection</param>
        /// <returns>The wizard item view model</returns>
        private WizardItemViewModel GetTagConfigurationViewModel(string tagName, string tagType, ObservableCollection<WizardItemViewModel> variablesCollection)
        {
            // Depth-first search where the first match wins. A match needs a non-blank type, and
            // both name and type are compared ordinally. Returns null when nothing matches.
            WizardItemViewModel configuredTag = null;
            foreach (var configuredTagVariable in variablesCollection)
            {
                if (configuredTagVariable.Name.Equals(tagName) && !string.IsNullOrWhiteSpace(configuredTagVariable.Type) && configuredTagVariable.Type.Equals(tagType))
                {
                    configuredTag = configuredTagVariable;
                    break;
                }

                var configuredTagViewModel = this.GetTagConfigurationViewModel(tagName, tagType, configuredTagVariable.VariablesCollection);
                if (configuredTagViewModel != null)
                {
                    return configuredTagViewModel;
                }
            }

            return (configuredTag);
        }

        /// <summary>
        /// Gets the help context
        /// </summary>
        /// <param name="item">The contextual help data</param>
        /// <param name="invokeContext">The contextual help invoke context</param>
        /// <returns>The help context</returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help key for this selection page; the sub-page uses its own configuration page key.
            return new HelpContext("GT.WizardDataFacetSelectionPage", false, string.Empty);
        }
    }
}
