/*
 * Holds the facet list shown for the item selected in an instance browser tree, along with the
 * facets the user has picked from it. LoadInstanceFacets chooses between two sources: a
 * folder-wide VirtualFacetsCollection that lives as long as the pane, or a per-instance collection
 * of InstanceFacetViewModel objects wrapped in a filtered ListCollectionView. Both paths first run
 * ClearFacetsInternal, which empties the selection and releases whichever source was active, then
 * publish the new source through InstanceFacetsView. IsFacetsLoaded goes false on that assignment
 * and true once loading ends. GetHelpContext and GetSelectedFacets read the resulting selection
 * state.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows.Data;
    using Application;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;
    using Collections;
    using CommonResources.Resources;
    using Data;
    using InstantiationWorkArea.InstanceBrowser;
    using Interfaces;
    using Views;

    /// <summary>
    /// The view model class for instance facet pane.
    /// </summary>
    public class InstanceFacetPaneViewModel : ViewModelBase, IContextualHelpProvider
    {
        /// <summary>
        /// Created once in the constructor and reused for every folder selection; it is repointed
        /// with SetFolder and reset with UnsetInstance rather than replaced.
        /// </summary>
        private readonly VirtualFacetsCollection folderFacets;
        /// <summary>
        /// Non-null only while an instance is selected; whether it is null is what tells
        /// ClearFacetsInternal which source to release.
        /// </summary>
        private IObservableCollection<InstanceFacetViewModel> instanceFacets;
        private bool isbusy;
        private bool allowOnlyDrag;
        private ICollectionView instanceFacetsView;
        private bool selectAll;
        private bool isFacetsLoaded;
        private bool isFirstTimeLoaded;

        /// <summary>
        /// Gets or sets the SelectedFacets.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This collection is binded with xaml.")]
        public ObservableCollection<object> SelectedFacets { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether SelectAll.
        /// </summary>
        [RaisePropertyChanged]
        public bool SelectAll
        { get
            {
                return this.selectAll;
            }

            set
            {
                if (this.selectAll != value)
                {
                    this.selectAll = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.SelectAll));
                }
            }
        }

        /// <summary>
        /// Gets the InstanceFacetsView.
        /// </summary>
        public ICollectionView InstanceFacetsView
        {
            get
            {
                return this.instanceFacetsView;
            }

            private set
            {
                // Reset on every assignment, even when the same view is assigned again, so
                // observers see loading restart; LoadInstanceFacets sets it back to true after the
                // view is in place.
                this.IsFacetsLoaded = false;
                if (this.instanceFacetsView != value)
                {
                    this.instanceFacetsView = value;
                    this.RaiseViewModelPropertyChanged(() => this.InstanceFacetsView);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFacetsLoaded.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsFacetsLoaded
        { get
            {
                return this.isFacetsLoaded;
            }

            set
            {
                if (this.isFacetsLoaded != value)
                {
                    this.isFacetsLoaded = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.IsFacetsLoaded));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsFirstTimeLoaded.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsFirstTimeLoaded
        { get
            {
                return this.isFirstTimeLoaded;
            }

            set
            {
                if (this.isFirstTimeLoaded != value)
                {
                    this.isFirstTimeLoaded = value;
                    this.RaiseViewModelPropertyChanged(nameof(this.IsFirstTimeLoaded));
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Pane is BusyIndicated.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return this.isbusy;
            }

            set
            {
                if (this.isbusy != value)
                {
                    this.isbusy = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsBusy);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether it only opens instance list for dragging.
        /// </summary>
        public bool AllowOnlyDrag
        {
            get
            {
                return this.allowOnlyDrag;
            }

            set
            {
                if (this.allowOnlyDrag != value)
                {
                    this.allowOnlyDrag = value;
                    this.RaiseViewModelPropertyChanged(() => this.AllowOnlyDrag);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceFacetPaneViewModel"/> class.
        /// </summary>
        /// <param name="projectInformation">The project information.</param>
        /// <param name="frame">The frame.</param>
        public InstanceFacetPaneViewModel(IProjectInformation projectInformation, IViewFrame frame) : base(frame)
        {
            this.folderFacets = new VirtualFacetsCollection(projectInformation);
            this.SelectedFacets = new ObservableCollection<object>();
            this.AllowOnlyDrag = true;
            this.IsFirstTimeLoaded = true;
        }

        internal void LoadInstanceFacets(ILazyItemViewModel selectedItem, IProjectInformation projectInformation)
        {
            // The two type checks run in sequence, so a selection matching neither type skips both
            // branches; IsFacetsLoaded is still set true below and the previous view stays shown.
            if (selectedItem is LazyFolderViewModel folder)
        {
                // Runs before SetFolder so the old per-instance collection is disposed, or the
                // folder collection reset, before the folder source is reused.
                this.ClearFacetsInternal();
                this.folderFacets.SetFolder(folder.ViewModel);
                this.InstanceFacetsView = this.folderFacets;
            }

            if (selectedItem is LazyInstanceViewModel instance)
            {
                // Clearing first disposes any previous per-instance collection before its
                // reference is overwritten on the next line.
                this.ClearFacetsInternal();
                this.instanceFacets =
                    ((ApplicationInstance)selectedItem.Model).Facets.AsViewModelCollection<InstanceFacet, InstanceFacetViewModel>(
                        instance,
                        new ProjectItemsConstructionInfo { ProjectInformation = projectInformation });

                // The view wraps a list copy of the items. Live filtering on IsEnabled re-runs
                // OnFilterFacet for an item whose IsEnabled changes; IsSupported is read only when
                // the filter is evaluated and is not tracked live.
                var instanceFacetsCollectionView = new ListCollectionView(this.instanceFacets.ToList()) { IsLiveFiltering = true };
                instanceFacetsCollectionView.LiveFilteringProperties.Add(nameof(InstanceFacetViewModel.IsEnabled));
                instanceFacetsCollectionView.Filter += this.OnFilterFacet;

                this.InstanceFacetsView = instanceFacetsCollectionView;
            }

            this.IsFacetsLoaded = true;
        }

        /// <summary>
        /// Rejects anything that isn't an InstanceFacetViewModel, then keeps a facet only when it
        /// is both enabled and supported by the project, so a disabled facet of a supported
        /// template is hidden.
        /// </summary>
        private bool OnFilterFacet(object obj)
        {
            return obj is InstanceFacetViewModel facetViewModel && facetViewModel.IsEnabled && facetViewModel.IsSupported;
        }

        internal void ClearFacets()
        {
            // Clearing the view first drops IsFacetsLoaded to false and detaches the bound view
            // before its source collection is disposed or reset.
            this.InstanceFacetsView = null;
            this.ClearFacetsInternal();
        }

        private void ClearFacetsInternal()
        {
            this.SelectedFacets.Clear();

            // A null instanceFacets means the folder source (or nothing) was active, so the shared
            // folder collection is reset; otherwise the per-instance collection is disposed and
            // nulled so a later clear falls to the folder branch.
            if (this.instanceFacets == null)
            {
                this.folderFacets.UnsetInstance();
            }
            else
            {
                this.instanceFacets.Dispose();
                this.instanceFacets = null;
            }
        }

        /// <summary>
        /// Gets the context help with the item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invokeContext.</param>
        /// <returns>The HelpContext object.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // For a click the answer depends on the selection count: one facet gives help for its
            // instance's template identifier and version, several give a multi-selection message
            // with Error severity, and zero falls through to the pane's default context.
            if (invokeContext == ContextualHelpInvokeContext.Click)
            {
                if (this.SelectedFacets is { Count: 1 })
                {
                    // Assumes the selected object is an InstanceFacetViewModel; the cast throws
                    // otherwise.
                    var model = (InstanceFacetViewModel)this.SelectedFacets[0];
                    return new HelpContext(model.TemplateIdentifier, true, model.TemplateVersion);
                }

                if (this.SelectedFacets is { Count: > 1 })
                {
                    return new HelpContext(TextResources.ContextualHelpMultiSelection, TrailSeverity.Error);
                }
            }
            else
            {
                // Other invoke contexts ignore the selection and use the item under the request; a
                // HelpItem of any other type gets the default context.
                if (item.HelpItem is InstanceFacetViewModel model)
                {
                    return new HelpContext(model.TemplateIdentifier, true, model.TemplateVersion);
                }
            }

            return new HelpContext("PE.FacetPane", false, "");
        }

        /// <summary>
        /// Gets a value indicating whether this instance can handle at the specified invoke context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invokeContext.</param>
        /// <returns>Boolean value if this instance can handle at the specified invoke context.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims every item and invoke context, so the default branch of GetHelpContext covers
            // whatever it can't match.
            return true;
        }

        /// <summary>
        /// Get the selected facets.
        /// </summary>
        /// <returns>Returns selected facets.</returns>
        public IList<object> GetSelectedFacets()
        {
            // With SelectAll on, the selection list is ignored and a new list is built from every
            // item in the folder collection's source, even while an instance view is shown; for
            // example, a folder with 5 facets returns all 5 regardless of how many rows are
            // selected.
            if (this.SelectAll)
        {
            var instanceFacets = new List<object>();
            instanceFacets.AddRange(this.folderFacets.SourceCollection.OfType<object>());
            return instanceFacets;
        }
            // Returns the SelectedFacets collection itself, not a copy, so a caller that edits the
            // result edits the pane's selection.
            return this.SelectedFacets;
        }
    }
}
