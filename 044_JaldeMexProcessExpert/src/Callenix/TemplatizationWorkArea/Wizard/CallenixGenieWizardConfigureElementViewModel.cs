/*
 * Builds and refreshes the configure-elements wizard page for the single genie facet chosen on the
 * previous wizard page. The facet becomes a root group, and each genie facet in the first genie
 * composite becomes a child node under it. Each genie parameter of that node that is not marked as
 * cluster or equipment becomes a pin. A first load creates these nodes; a refresh adds and removes
 * nodes and pins to match the current selection and drops trimmed-identifier entries for removed
 * pins. A newly created Name pin is wired to the result of an interface query.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Collections.Generic;
using System.Linq;
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard {
    public class VjcGenieWizardConfigureElementViewModel : WizardConfigureElementViewModel {

        #region Private Member
        /// <summary>
        /// Passed to every child view model and used for the domain object query in
        /// SetNameConnection.
        /// </summary>
        private IViewFrame frame;
        /// <summary>
        /// Null when the previous page is not a GenieFacetWizardPageViewModel; then the title falls
        /// back to the base text and loading adds no groups.
        /// </summary>
        private GenieFacetWizardPageViewModel previousPageViewModel; 
        public override string TitleText {
            get {
               string wizardPageTitle = base.TitleText;

                if (previousPageViewModel != null) {
                    // For example, facet identifier F1 gives the title 'F1: Configure elements'.
                    wizardPageTitle = previousPageViewModel.FacetItemViewModel.Identifier + ": Configure elements";
                }

                return wizardPageTitle;
            }
        }
        #endregion Private Member

        #region Constructor
        public VjcGenieWizardConfigureElementViewModel(IViewFrame frame, TemplateWizardPageBaseViewModel previousPageViewModel)
            : base(frame) {
            this.frame = frame;
            this.previousPageViewModel = (previousPageViewModel as GenieFacetWizardPageViewModel);
        }
        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Reloads the Wizard Configure Elements on return from the Proceed Wizard
        /// </summary>
        public void RetainSelectionsAndRefresh() {
            // Passing true runs the same load, and also removes groups, genie nodes and pins that
            // no longer match the current selection.
            LoadSelectedWizardConfigureElements(true);
        }

        /// <summary>
        /// Loads the Wizard Configure Elements for all the selected facets
        /// </summary>
        public void LoadSelectedWizardConfigureElements(bool isRefreshSelection = false) {

            if (previousPageViewModel != null) {
                var genieFacetTemplateIdentifier = previousPageViewModel.FacetItemViewModel.Identifier;

                // Find if Parent viewModel object is already instantiated.
                var facetViewModel = ElementVariableGroups.FirstOrDefault(x => x.Name.Equals(genieFacetTemplateIdentifier));
                if (facetViewModel == null) {
                    // The group has no parent, which makes it the root that GetCalculatedPinName
                    // stops below.
                    facetViewModel = new WizardConfigureElementVariableGroupViewModel(genieFacetTemplateIdentifier, string.Empty, null, frame);
                    facetViewModel.IsExpanded = true;
                    // Variables are loaded before the group is added to ElementVariableGroups, so
                    // the group is already filled when it appears.
                    LoadVariables(previousPageViewModel.GenieCompositesCollectionViewModel, facetViewModel, isRefreshSelection);
                    ElementVariableGroups.Add(facetViewModel);
                }
                else {
                    LoadVariables(previousPageViewModel.GenieCompositesCollectionViewModel, facetViewModel, isRefreshSelection);
                }

                //Remove the ViewModel corresponding to the deselected Facet in the Wizard
                if (isRefreshSelection) {
                    var compositesToRemove = new List<WizardConfigureElementVariableGroupViewModel>();
                    foreach (var configureElementViewModel in ElementVariableGroups) {
                        if (!configureElementViewModel.Name.Equals(genieFacetTemplateIdentifier)) {
                            compositesToRemove.Add(configureElementViewModel);
                        }
                    }

                    foreach (var configureElementViewModel in compositesToRemove) {
                        ElementVariableGroups.Remove(configureElementViewModel);
                    }
                }
            }

            HandleCanShowTrimmedIdentifiersInfo();
        }
        #endregion Public Methods

        #region Private methods

        /// <summary>
        /// Create the Variable Viewmodels for the selected GenieFacets Pins
        /// </summary>
        private void LoadVariables(VjcGenieCompositesViewModel genieFacetsViewModel, WizardItemViewModel parentWizardItemViewModel, bool isRefreshSelection = false) {

            // Only the first genie composite is read. If there is none, nothing is added, and a
            // refresh removes every genie node under the parent.
            VjcGenieFacetNodeViewModel genieFacets = genieFacetsViewModel.GenieComposites.FirstOrDefault();
            if (genieFacets != null) {
                foreach (var genieFacet in genieFacets.GenieFacetsCollection) {

                    // Find if Parent viewModel object is already instantiated.
                    var genieViewModel = parentWizardItemViewModel.VariablesCollection.FirstOrDefault(x => x.Name.Equals(genieFacet.Identifier));
                    if (genieViewModel == null) {

                        // Add heirarchy node and set expanded by default
                        genieViewModel = CreateGenieVariableViewModelAndAddToParent(genieFacet.Identifier, string.Empty, parentWizardItemViewModel, true);
                        if (genieFacet.AssociatedGenie != null) {
                            // Add GenieFacet Pins
                            foreach (var genieParameter in genieFacet.AssociatedGenie.GenieParameters) {
                                // Parameters marked as cluster or equipment get no pin.
                                if (!(genieParameter.IsMarkedAsCluster || genieParameter.IsMarkedAsEquipment)) {
                                    CreateGenieVariableViewModelAndAddToParent(genieParameter.Identifier, "string", genieViewModel, false);
                                }
                            }

                            // Set the Name ViewModel explicitly with connectiontype Interface and Element as Name.
                            VjcGenieWizardConfigureElementVariableViewModel nameVariableViewModel = genieViewModel.VariablesCollection.FirstOrDefault(x => x.Name.Equals("Name", StringComparison.OrdinalIgnoreCase)) as VjcGenieWizardConfigureElementVariableViewModel;
                            if (nameVariableViewModel != null) {
                                SetNameConnection(nameVariableViewModel);
                            }
                        }
                    }
                    else if (genieFacet.AssociatedGenie != null) {
                        // Remove the Pins which are now marked as cluster/equipment
                        foreach (var genieParameter in genieFacet.AssociatedGenie.GenieParameters) {
                            if (genieParameter.IsMarkedAsCluster || genieParameter.IsMarkedAsEquipment) {
                                var existingViewModel = genieViewModel.VariablesCollection.FirstOrDefault(x => x.Name.Equals(genieParameter.Identifier));
                                if (existingViewModel != null) {
                                    this.RemoveViewModels(genieViewModel, new List<WizardItemViewModel>() { existingViewModel });
                                }
                            }
                            else {
                                // Add new pins viewmodel, if the new genieparameter is added.
                                if (!(genieParameter.IsMarkedAsCluster || genieParameter.IsMarkedAsEquipment) && genieViewModel.VariablesCollection.FirstOrDefault(x => x.Name.Equals(genieParameter.Identifier)) == null) {
                                    CreateGenieVariableViewModelAndAddToParent(genieParameter.Identifier, "string", genieViewModel, false);
                                }
                            }
                        }
                    }
                }
            }

            // Remove Viewmodels from Heirarchy root node - if additioanlly user has removed the Geihie/Device Facets, in the Wizard
            if (isRefreshSelection) {
                RemoveUnUsedGeniesVariables(genieFacets, parentWizardItemViewModel);
            }
        }

        private void SetNameConnection(VjcGenieWizardConfigureElementVariableViewModel nameVariableViewModel) {
            var getInterfaceQuery = frame.DomainObjectService.ExecuteQuery(new GetLatestInterface { Identifier = "$String" });
            // All changes to the Name pin happen inside this continuation, once the query result
            // is available.
            getInterfaceQuery.ProceedWith(() => {
                // The result is cast to a ResultObject of Interface; a null inner result leaves
                // the pin unchanged.
                var interface1 = ((FoundationEssentials.DataContracts.ResultObject<ProcessExpert.Templatization.Interface>)getInterfaceQuery.Result).Result;
                if (interface1 != null) {
                    // The editors looked up next are searched for in
                    // VariableConnectionTypePropertyViewModels, so the Interface, Role and Element
                    // entries are found only if that collection holds them after this assignment.
                    nameVariableViewModel.SelectedConnectionType = Strings.Interface;
                    var interfaceConnectionTypePropertyViewModel = nameVariableViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Interface)) as InterfaceConnectionTypePropertyViewModel;
                    if (interfaceConnectionTypePropertyViewModel != null) {
                        interfaceConnectionTypePropertyViewModel.SetInterfaceName(interface1);
                        nameVariableViewModel.SetInterfaceRoles(interface1);
                        // Each step depends on the one before it: the role is set to the
                        // interface's PortB, then the ports are loaded, and only then is the
                        // Element editor looked up. Any missing editor quietly ends the chain.
                        var roleViewmodel = nameVariableViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Role)) as InterfaceConnectionTypePropertyViewModel;
                        if (roleViewmodel != null) {
                            roleViewmodel.SelectedItem = interface1.PortB;
                            nameVariableViewModel.LoadInterfacePorts();
                            var nameElement = interface1.Elements.FirstOrDefault(db => db.Identifier.Equals("Name", StringComparison.OrdinalIgnoreCase));
                            if (nameElement != null) {
                                var elementViewModel = nameVariableViewModel.VariableConnectionTypePropertyViewModels.FirstOrDefault(x => x.AttributeName.Equals(Strings.Element)) as InterfaceConnectionTypePropertyViewModel;
                                // Element is set to Name only when the interface has an element
                                // named Name, matched ignoring case, and the editor's ItemsSource
                                // contains exactly 'Name'.
                                if (elementViewModel != null && elementViewModel.ItemsSource.Contains("Name")) {
                                    elementViewModel.AttributeValue = "Name";
                                }
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Removes the Variables viewmodel for the deselected facets
        /// </summary>
        /// <param name="rootComposite"></param>
        /// <param name="parentWizardItemViewModel"></param>
        private void RemoveUnUsedGeniesVariables(VjcGenieFacetNodeViewModel rootComposite, WizardItemViewModel parentWizardItemViewModel) {
            // Matching here ignores case, unlike the case-sensitive lookups in LoadVariables.
            const StringComparison comparison = StringComparison.OrdinalIgnoreCase;
            List<WizardItemViewModel> viewModelsToRemove = new List<WizardItemViewModel>();
            // Only Vjc variable nodes are checked, so entries of other types are never removed
            // here.
            foreach (var existingViewModel in parentWizardItemViewModel.VariablesCollection.OfType<VjcGenieWizardConfigureElementVariableViewModel>()) {
                // A null rootComposite marks every Vjc node for removal.
                if (rootComposite == null || !rootComposite.GenieFacetsCollection.Any(x => x.Identifier.Equals(existingViewModel.Name, comparison))) {
                    viewModelsToRemove.Add(existingViewModel);
                }
            }

            // Removal waits until after the loop, so VariablesCollection is not changed while it
            // is being enumerated.
            this.RemoveViewModels(parentWizardItemViewModel, viewModelsToRemove);
        }

        /// <summary>
        /// Remove viewmodels and corresponding trimmedidentifier if trimming supported
        /// </summary>
        private void RemoveViewModels(WizardItemViewModel parentWizardItemViewModel, List<WizardItemViewModel> toRemove) {
            // Each item is first detached from the parent. Then, only while
            // CanShowTrimmedIdentifiersInfo is true, each of its direct children that appears
            // among the TrimmedIdentifiers values is dropped from that info.
            foreach (var viewModeltoRemove in toRemove) {
                parentWizardItemViewModel.VariablesCollection.Remove(viewModeltoRemove);
                foreach (var pinViewModel in viewModeltoRemove.VariablesCollection) {
                    if (CanShowTrimmedIdentifiersInfo) {
                        var pinvariableViewModel = pinViewModel as WizardConfigureElementVariableViewModel;
                        if (pinvariableViewModel != null && TrimmedIdentifiers.Values.Contains(pinvariableViewModel)) {
                            RemoveFromTrimmedIdentifierInfo(pinvariableViewModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the Variables viewmodel and adds it to the parent view model
        /// </summary>
        private WizardItemViewModel CreateGenieVariableViewModelAndAddToParent(string name, string type, WizardItemViewModel parentWizardItemViewModel, bool isConnectionTypeHidden) {
            // The page itself is passed as the owner, so a later connection type change on this
            // variable calls UpdateConnectionTypes back on this page.
            var newWizardItemViewModel = new VjcGenieWizardConfigureElementVariableViewModel(name, type, parentWizardItemViewModel, this, frame);
            newWizardItemViewModel.IsConnectionTypeHidden = isConnectionTypeHidden;
            parentWizardItemViewModel.VariablesCollection.Add(newWizardItemViewModel);
            // The first connection type is chosen only after the item is in the parent, and only
            // for visible items with a non-empty ConnectionTypes list; hidden genie nodes keep
            // what the base class sets.
            if (!isConnectionTypeHidden && newWizardItemViewModel.ConnectionTypes.Any()) {
                newWizardItemViewModel.SelectedConnectionType = newWizardItemViewModel.ConnectionTypes.First();
            }

            return newWizardItemViewModel;
        }
        #endregion Private methods
    }
}
