/*
 * Shows the composition of the template chosen in the wizard as a tree, and keeps the user's
 * optional flags and descriptions when the page is reloaded. LoadPage first saves the IsOptional
 * and Description of every node in the current tree into two dictionaries, keyed by identifier
 * plus element name. It then calls LoadTreeItems, which clears the tree, runs a
 * GetTemplateComposition query asynchronously and rebuilds the nodes, restoring the saved values
 * through GetRetainedValue and GetRetainedDescriptionValue. IncludeDocumentTemplate shows or hides
 * one top-level child, and GetOptionalTemplates and GetTemplateDescriptions flatten the tree for
 * callers. Parent must be set before LoadPage runs.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Wizard;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Explorer.WizardViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CompositionSummaryPageViewModel : TemplateWizardPageBaseViewModel
    {
        private TemplateWizardMainPageViewModel mainPage;
        private string displayName;
        private StateType _selectedState;
        private bool includeDocument;
        /// <summary>
        /// Saved IsOptional strings, keyed by Identifier + ElementName, so the user's choices can
        /// be restored after the tree is rebuilt.
        /// </summary>
        private Dictionary<string, string> retainedOptionalValues;
        private Dictionary<string, string> retainedDescription;
        /// <summary>
        /// The main page's template identifier as of the last LoadPage. LoadPage compares it with
        /// the current identifier to detect a renamed template.
        /// </summary>
        private string templateIdentifier;

        /// <summary>
        /// Gets or sets the parent view model, <see cref="TemplateWizardViewModel"/>.
        /// </summary>
        public TemplateWizardViewModel Parent { get; set; }

        /// <summary>
        /// Gets or sets the template state.
        /// </summary>
        [RaisePropertyChangedAttribute]
        public StateType SelectedState
        {
            get
            {
                return _selectedState;
            }

            set
            {
                // The change event is raised only when the value actually changes.
                if (_selectedState != value)
                {
                    _selectedState = value;
                    this.RaiseViewModelPropertyChanged("SelectedState");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of CompositionSummaryPageViewModel class
        /// </summary>
        /// <param name="frame"> View frame object </param>
        /// <param name="mainPageViewModel"> Main page view model object</param>
        public CompositionSummaryPageViewModel(IViewFrame frame, TemplateWizardMainPageViewModel mainPageViewModel) : base(frame)
        {
            DisplayName = "Composition Summary";
            TabNumber = 70;
            mainPage = mainPageViewModel;
            this.CompositeItems = new System.Collections.ObjectModel.ObservableCollection<CompositeItemViewModel>();
            this.EnableNext = true;
            includeDocument = true;
            retainedOptionalValues = new Dictionary<string, string>();
            retainedDescription = new Dictionary<string, string>();
            // Captured here so that the first LoadPage, which has an empty tree and nothing to
            // save, starts from the current identifier.
            templateIdentifier = mainPage.TemplateIdentifier;
            SelectedState = StateType.Unlocked;
        }

        #region Bind

        /// <summary>
        /// Gets or sets the document item.
        /// </summary>
        private CompositeItemViewModel documentItem { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether include document template
        /// </summary>
        public bool IncludeDocumentTemplate
        {
            get
            {
                return includeDocument;
            }

            set
            {
                if (includeDocument != value)
                {
                    includeDocument = value;
                    // Before the tree has loaded, documentItem is null or CompositeItems is empty.
                    // The flag is still stored and takes effect in LoadTreeItems.
                    if (documentItem != null && this.CompositeItems.Any())
                    {
                        // CompositeItems[0] is the root built in LoadTreeItems. A re-added
                        // document item goes to the end of the root's children, not back to its
                        // position in the query order.
                        if (includeDocument)
                        {
                            this.CompositeItems[0].Children.Add(documentItem);
                        }
                        else
                        {
                            this.CompositeItems[0].Children.Remove(documentItem);
                        }
                    }

                    this.RaiseViewModelPropertyChanged(() => IncludeDocumentTemplate);
                }
            }
        }
        #endregion //end of Bind

        /// <summary>
        /// Method to load the page.
        /// </summary>
        public override void LoadPage()
        {
            // On the first load the tree is still empty, so nothing is saved and the query values
            // are used as they are.
            if (CompositeItems.Any())
            {
                // Both dictionaries are cleared, so only nodes that are in the tree now are
                // carried over. Values from earlier loads are dropped.
                retainedOptionalValues.Clear();
                retainedDescription.Clear();
                var items = this.RetrieveChildren(CompositeItems[0]);
                foreach (var item in items)
                {
                    var identifier = item.Identifier + item.ElementName;
                    // Handles a template renamed between loads. If the identifier went from "T1"
                    // to "T2", a node with no element name and Identifier "T1" is saved under
                    // "T2". LoadTreeItems can then find the root description under the new
                    // mainPage.TemplateIdentifier. Replace acts on every occurrence of the old
                    // identifier inside the node's identifier.
                    if (!string.Equals(templateIdentifier, mainPage.TemplateIdentifier) && string.IsNullOrEmpty(item.ElementName))
                    {
                        identifier = item.Identifier.Replace(templateIdentifier, mainPage.TemplateIdentifier);
                    }

                    // Two items with the same identifier and element name share one key; the
                    // later item's values are kept.
                    retainedOptionalValues[identifier] = item.IsOptional;
                    retainedDescription[identifier] = item.Description;
                }
            }

            // Updated only after the snapshot, so the rename check on the next load compares
            // against the identifier used in this load.
            templateIdentifier = mainPage.TemplateIdentifier;

            LoadTreeItems();
        }

        /// <summary>
        /// Load tree view items and its children.
        /// </summary>
        private void LoadTreeItems()
        {
            // The tree stays empty until the query callback runs. During that time the
            // IncludeDocumentTemplate setter only stores its flag.
            CompositeItems.Clear();
            // The root represents the template itself. IsOptionalHidden is true and IsOptional is
            // never assigned, so no saved optional flag is applied to it.
            var mainTemplate = new CompositeItemViewModel("GxTwsxComposite", this.ParentFrame)
            {
                Identifier = mainPage.TemplateIdentifier,
                Version = mainPage.TemplateVersion,
                IsOptionalHidden = true,
                Location = mainPage.TemplateLocation,
                CanEditDescription = true
            };

            // The root description is looked up by the template identifier alone. If nothing was
            // saved, it falls back to the identifier.
            if (retainedDescription.ContainsKey(mainPage.TemplateIdentifier))
            {
                mainTemplate.Description = retainedDescription[mainPage.TemplateIdentifier];
            }
            else
            {
                mainTemplate.Description = mainPage.TemplateIdentifier;
            }

            // Parent must be non-null here. Both parameter sets come from the wizard and are sent
            // with the query.
            var parameterList = Parent.GetFacetCreationParameters();
            var commonParameter = Parent.GetCommonParameters();

            var query = new GetTemplateComposition
            {
                CommonParameter = commonParameter,
                Parameters = parameterList
            };

            // The tree is filled only inside this callback, after the query completes, so LoadPage
            // returns before the items exist.
            this.ParentFrame.DomainObjectService.ExecuteQuery(query).ProceedWith(result =>
            {
                var tempResult = result as ResultObject<List<TemplateCompositionItem>>;

                // If the query fails, returns another type or returns an empty list, the root is
                // not added and CompositeItems stays empty. GetOptionalTemplates and
                // GetTemplateDescriptions need the root, so they require a successful load first.
                if (tempResult != null && tempResult.IsSuccess && tempResult.Result.Any())
                {
                    foreach (var item in tempResult.Result)
                    {
                        var itemViewModel = new CompositeItemViewModel(item.IconResourceKey, this.ParentFrame)
                        {
                            Identifier = item.Identifier,
                            Version = item.Version,
                            IsOptionalHidden = item.IsOptionalHidden,
                            IsOptional = item.IsOptional,
                            Location = item.Location,
                            CanEditDescription = item.CanEditDescription
                        };
                        // The description is restored for every top-level item, but the optional
                        // flag below only where it can be shown.
                        GetRetainedDescriptionValue(itemViewModel, item);

                        if (!item.IsOptionalHidden)
                        {
                            GetRetainedValue(itemViewModel, item);
                        }

                        // ElementName is not copied onto top-level view models, so their saved key
                        // in LoadPage is the identifier alone.
                        this.AddComposites(item, itemViewModel);
                        mainTemplate.Children.Add(itemViewModel);
                    }

                    // The root is added only after all its descendants are built, so the bound
                    // tree receives a complete hierarchy in a single add.
                    this.CompositeItems.Add(mainTemplate);
                    // Only top-level children are searched. If none matches, documentItem is null
                    // and the Remove below does nothing.
                    documentItem = mainTemplate.Children.FirstOrDefault(x => x.Identifier.Equals("$HyperLink_CC"));
                    // Applies an IncludeDocumentTemplate value that was set while the tree was
                    // still empty.
                    if (!includeDocument)
                    {
                        CompositeItems[0].Children.Remove(documentItem);
                    }
                }
            });
        }

        /// <summary>
        /// Add child for a composite.
        /// </summary>
        /// <param name="compositionItem"> Composition item.</param>
        /// <param name="parentComposite"> Parent composite view model.</param>
        private void AddComposites(TemplateCompositionItem compositionItem, CompositeItemViewModel parentComposite)
        {
            // Builds the subtree depth-first by recursing on each child. Nested items get
            // ElementName, and their saved optional flag is restored whether or not
            // IsOptionalHidden is set.
            foreach (var item in compositionItem.Children)
            {
                var itemViewModel = new CompositeItemViewModel(item.IconResourceKey, this.ParentFrame)
                {
                    Identifier = item.Identifier,
                    Version = item.Version,
                    IsOptionalHidden = item.IsOptionalHidden,
                    IsOptional = item.IsOptional,
                    Location = item.Location,
                    ElementName = item.ElementName,
                    CanEditDescription = item.CanEditDescription
                };
                GetRetainedDescriptionValue(itemViewModel, item);

                GetRetainedValue(itemViewModel, item);

                parentComposite.Children.Add(itemViewModel);
                this.AddComposites(item, itemViewModel);
            }
        }

        /// <summary>
        /// Method to get the retained value.
        /// </summary>
        /// <param name="compositionItemViewModel">Composition Item.</param>
        /// <param name="compositionItem">Composition Item.</param>
        private void GetRetainedValue(CompositeItemViewModel compositionItemViewModel, TemplateCompositionItem compositionItem)
        {
            // Same key format as in LoadPage. For example, Identifier "Pump" with ElementName
            // "Inlet" gives the key "PumpInlet".
            var identifier = compositionItem.Identifier + compositionItem.ElementName;
            // Without a saved entry, the IsOptional value from the query set in the initializer is
            // kept.
            if (retainedOptionalValues.ContainsKey(identifier))
            {
                compositionItemViewModel.IsOptional = retainedOptionalValues[identifier];
            }
        }

        /// <summary>
        /// Method to get the retained description.
        /// </summary>
        /// <param name="compositionItemViewModel">Composition Item.</param>
        /// <param name="compositionItem">Composition Item.</param>
        private void GetRetainedDescriptionValue(CompositeItemViewModel compositionItemViewModel, TemplateCompositionItem compositionItem)
        {
            var identifier = compositionItem.Identifier + compositionItem.ElementName;
            // A saved description, including one the user edited, takes priority over the
            // description returned by the query.
            if (retainedDescription.ContainsKey(identifier))
            {
                compositionItemViewModel.Description = retainedDescription[identifier];
            }
            else
            {
                compositionItemViewModel.Description = compositionItem.Description;
            }
        }

        #region Title/Name

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [RaisePropertyChangedAttribute]
        public override string DisplayName
        {
            get
            {
                return displayName;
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

        /// <summary>
        /// Gets the page title text.
        /// </summary>
        public string TitleText
        {
            get
            {
                // Computed from the main page on every read, so it follows later changes to the
                // template identifier.
                return mainPage.TemplateIdentifier + ": Template composition summary";
            }
        }
        #endregion

        #region Asset List
        /// <summary> Gets or sets the Composite Items.</summary>
        public System.Collections.ObjectModel.ObservableCollection<CompositeItemViewModel> CompositeItems
        {
            get;
            set;
        }

        /// <summary>
        /// Method to get all the optional templates.
        /// </summary>
        /// <returns>List of optional templates</returns>
        public Dictionary<string, string> GetOptionalTemplates()
        {
            // The root is included in the traversal. Keys follow the LoadPage format, but
            // ToDictionary throws on a duplicate key, whereas LoadPage overwrites duplicates. Only
            // items whose IsOptional is exactly "Yes" are returned.
            var optionalTemplate = RetrieveChildren(CompositeItems[0]).Where(i => i.IsOptional == "Yes").
                ToDictionary(i => i.Identifier + i.ElementName, i => i.Identifier);

            return optionalTemplate;
        }

        /// <summary>
        /// Method to get all templates.
        /// </summary>
        /// <returns>List of templates</returns>
        public Dictionary<string, string> GetTemplateDescriptions()
        {
            // Returns every node, including the root, mapped to its current description. A
            // duplicate Identifier + ElementName key throws here, as in GetOptionalTemplates.
            var templateDescription = RetrieveChildren(CompositeItems[0]).
                ToDictionary(i => i.Identifier + i.ElementName, i => i.Description);

            return templateDescription;
        }

        #endregion Asset List

        /// <summary>
        /// Method to retrieve all the children.
        /// </summary>
        /// <param name="compositeItem"> Composite item view model </param>
        /// <returns> List of composite item view model </returns>
        private List<CompositeItemViewModel> RetrieveChildren(CompositeItemViewModel compositeItem)
        {
            // Pre-order traversal: the node itself first, then each child's whole subtree in
            // order. ToList iterates over a copy of the children collection.
            List<CompositeItemViewModel> items = new List<CompositeItemViewModel>();
            items.Add(compositeItem);
            if (compositeItem.Children != null)
            {
                compositeItem.Children.ToList().ForEach(item => items.AddRange(RetrieveChildren(item)));
            }

            return items;
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returns a fixed help topic for this page, whatever the item or context.
            return new HelpContext("GT.WizardCompositionSummaryPage", false, "");
        }
    }
}
