namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
using System.Collections.Specialized;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq; 
    using System.Threading;
    using System.Windows;
    using System.Windows.Threading;
    using Views;
    using ProcessExpert.ClientEssentials.UIFramework;
    using Components;
    using ProcessExpert.Data;
    using ProcessExpert.FoundationEssentials.DataContracts;
    using Templatization;
    using Context;
    using Templatization.Queries;

    /// <summary>
    /// Interaction logic for the <see cref="TaxonomyExplorer" /> viewmodel.
    /// </summary>
    public class TaxonomyExplorerOwnerViewModel : ViewModelBaseWithContext, IContextualHelpProvider
    {
        #region Fields 

        /// <summary>
        /// Maps the BaseTemplates that has a specific taxonomy.
        /// </summary>
        private readonly Dictionary<BaseTemplate, IEnumerable<Entity>> mapper = new Dictionary<BaseTemplate, IEnumerable<Entity>>();

        #endregion Fields 

        #region Properties 

        /// <summary>
        /// Gets or sets the adapter.
        /// </summary>
        /// <value>
        /// The adapter.
        /// </value>
        [RaisePropertyChanged]
        public TaxonomyAdapter Adapter { get; set; }

        #endregion Properties 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxonomyExplorerOwnerViewModel" /> class.
        /// </summary>
        /// <param name="model">Template represented by this instance.</param>
        /// <param name="viewFrame">The view frame.</param>
        public TaxonomyExplorerOwnerViewModel(BaseTemplate model, IViewFrame viewFrame)
            : base(model, viewFrame)
        {
            // The selector returns this owner for every item. The last predicate marks includes,
            // included ports and deferred ports as the items the tree treats specially.
            this.Adapter = new TaxonomyAdapter(
                this.Frame,
                (INotifyCollectionChanged)model.Elements,
                x => this,
                this.CollectionGenerated,
                p => p is Include || p is IncludedPort || p is DeferredPort)
            {
                IgnoreIndex = true // No indexes are used on this tree
            };
        }

        #endregion Constructors

        #region Methods 

        /// <summary>
        /// Handles the <see cref="CollectionGenerated"/> event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="CollectionGeneratedEventArgs" /> instance containing the event data.</param>
        private void CollectionGenerated(object sender, CollectionGeneratedEventArgs e)
        {
            // Only the preview pass starts background work. It snapshots the models still marked
            // as loading, so the worker never enumerates the live view-model list.
            if (e.IsPreview)
            {
                object[] parameters = { e.Enumerable.OfType<TaxonomyExplorerItemViewModel>().Where(i => i.IsLoading).Select(l => l.Model).ToList(), e };
                ThreadPool.QueueUserWorkItem(UpdateTaxonomyProcess, parameters);
            }
        }

        /// <summary>
        /// Updates the taxonomy process.
        /// </summary>
        /// <param name="sender">The sender.</param>
        internal void UpdateTaxonomyProcess(object sender)
        {
            // The parameter layout must match what CollectionGenerated queues: index 0 is the list
            // of loading models, index 1 is the event args.
            object[] parameters = (object[])sender;
            var list = (IList)parameters[0];
            var collection = (CollectionGeneratedEventArgs)parameters[1];

            this.UpdateTaxonomy(list);

            // Deferred-port names are resolved only in the template explorer context. Other
            // contexts keep the alias or default name.
            if (this.Context is TemplateExplorerContext)
            {
                Application.Current.Dispatcher.Invoke(
                    new Action(() => this.UpdateDeferredIdentifiers(collection.Enumerable.OfType<TaxonomyExplorerItemViewModel>())));
            }

            // Items are updated on the UI thread at render priority, after the taxonomy is cached.
            // Every item's base template must by then be a key in mapper, or GetTaxonomy throws.
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Render,
                new Action(() => collection.Enumerable.OfType<TaxonomyExplorerItemViewModel>().ToList().ForEach(t => t.Update(this.GetTaxonomy(t)))));
        }

        /// <summary>
        /// Updates the deferred identifiers.
        /// </summary>
        /// <param name="e">The collection.</param>
        private void UpdateDeferredIdentifiers(IEnumerable<TaxonomyExplorerItemViewModel> e)
        {
            foreach (var item in e)
            {
                var itemToUpdate = item as TaxonomyExplorerDeferredOnExplorerViewModel;
                if (itemToUpdate != null)
                {
                    // A non-empty alias takes priority, so the path query runs only for unnamed
                    // deferred ports. The query runs synchronously on the calling thread.
                    if (string.IsNullOrEmpty(itemToUpdate.Model.Alias))
                    {
                        var result = ((ServiceInvocation)this.Frame.DomainObjectService.ExecuteQuery(new GetDeferredPortPath { Target = itemToUpdate.Model })).Result as ResultObject<string>;
                        if (result != null)
                        {
                            itemToUpdate.SetNameToShow(result.Result);
                        }
                    }
                }
                else
                {
                    // Non-deferred items are walked recursively so deferred ports nested at any
                    // depth are reached.
                    this.UpdateDeferredIdentifiers(item.Items);
                }
            }
        }

        /// <summary>
        /// Updates the taxonomy.
        /// </summary>
        /// <param name="list">The list.</param>
        internal void UpdateTaxonomy(IList list)
        {
            var taxonomyList = list.OfType<Entity>().Select(Helper.GetBaseTemplate);
            foreach (var baseTemplate in taxonomyList)
            {
                // Each base template is queried at most once. The check runs before recursing into
                // the results, which stops repeated lookups and endless recursion on cyclic
                // taxonomies.
                bool missing;
                lock (this.mapper)
                {
                    missing = !this.mapper.ContainsKey(baseTemplate);
                }

                if (missing)
                {
                    // The result is materialized with ToList so the cached sequence is not re-run
                    // against the service on each read.
                    var result = ((ResultObject<IEnumerable<Entity>>)((ServiceInvocation)this.Context.ViewFrame.DomainObjectService.ExecuteQuery(new GetTaxonomy { Target = baseTemplate })).Result).Result.ToList();
                    lock (this.mapper)
                    {
                        if (!this.mapper.ContainsKey(baseTemplate))
                        {
                            this.mapper.Add(baseTemplate, result); // Update mapper
                        }
                    }

                    // The returned entities are expanded recursively, so templates reachable
                    // through them are also cached before the UI reads them.
                    this.UpdateTaxonomy(result); // Process result
                }
            }
        }

        /// <summary>
        /// Gets the result items from the mapper.
        /// </summary>
        /// <param name="sender">The item whose base template is looked up.</param>
        /// <returns>Returns the result items.</returns>
        internal IEnumerable<Entity> GetTaxonomy(TaxonomyExplorerItemViewModel sender)
        {
            // Throws KeyNotFoundException if UpdateTaxonomy has not yet cached this item's base
            // template.
            lock (this.mapper)
            {
                return this.mapper[sender.BaseTemplate];
            }
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.Adapter.Dispose();
            lock (this.mapper)
            {
                this.mapper.Clear();
            }
            base.CleanUpmanagedResources();
        }

        /// <inheritdoc/>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The help id depends on which editor owns the pane; any other source falls back to
            // the generic id.
            var frameworkElement = item.Source as FrameworkElement;
            if (frameworkElement != null)
            {
                var vm = frameworkElement.DataContext as CompositeEditorViewModel;
                if (vm != null)
                {
                    return new HelpContext("GT.CE.DependencyTreePane", false, string.Empty);
                }

                var vmF = frameworkElement.DataContext as FacetEditorViewModel;
                if (vmF != null)
                {
                    return new HelpContext("GT.FE.DependencyTreePane", false, string.Empty);
                }
            }

            return new HelpContext("GT.DependencyTreePane", false, string.Empty);
        }

        /// <inheritdoc/>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only handle help if the help item is not set and the data context is not an IViewFrame
            return item.HelpItem == null && !(item.Source is FrameworkElement source && source.DataContext is IViewFrame);
        }

        #endregion Methods 
    }
}
