/*
 * Maps graph models to view models built by the registered providers, and keeps three stores
 * behind one lock: the set of known models, a model-to-GraphObject map and a
 * Binding-to-IGraphBinding map. RegisterViewModel asks the providers for a view model and records
 * it. When that view model is a port container, any waiting bindings that touch the new entity are
 * handed back to the graph. RegisterBindingViewModel builds a binding view model only once both
 * ends already have port-container view models; until then the binding waits in the incomplete
 * list. Unregistering an entity view model puts its bindings back into that list before the graph
 * deletes them. Every binding that is added or removed tells its bindable ends whether they still
 * have any binding at all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
	using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ElementsViewModel;
	using JaldeMex.ProcessExpert.Utilities.Comparers;
	using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors.GraphBinding;
	using JaldeMex.ProcessExpert.Utilities.Extensions;

    /// <summary>
    /// ViewModel container : Register any IViewModelProvider to decouple the instanciation of a model and a viewModel
    /// </summary>
    public class GraphFactories : ObservableViewModelBase
    {
        /// <summary>
        /// List of imported and external ViewModelProviders
        /// </summary>
        public List<IViewModelProvider> Providers { get; private set; }

        /// <summary>
        /// The parent context that generated this GraphFactories context
        /// </summary>
        public BaseTemplateEditorContext Context { get; set; }

        /// <summary>
        /// Store all the Graph Models
        /// </summary>
        private readonly List<object> models = new List<object>();

        /// <summary>
        /// Store all the Binding Models
        /// </summary>
        private readonly List<Binding> bindings = new List<Binding>();

        /// <summary>
        /// Mapper for ViewModelizating gui models. Store all <see cref="GraphObject"/> viewModel by its related model.
        /// Moreover it urthermore takes into account many models or viewModels generators.
        /// </summary>
        private readonly Dictionary<object, GraphObject> viewModelMapper = new Dictionary<object, GraphObject>();

        /// <summary>
        /// Mapper for ViewModelizating gui behavioral models. Store all <see cref="IGraphBinding"/> viewModel by its related model.
        /// Moreover it urthermore takes into account many models or viewModels generators.
        /// </summary>
        private readonly Dictionary<object, IGraphBinding> bindingsMapper = new Dictionary<object, IGraphBinding>();

        /// <summary>
        /// Collection of bindings that cannot be registered yet
        /// </summary>
        private readonly IList<Binding> incompleteBindings = new List<Binding>();

        /// <summary>
        /// Guards the register and unregister methods; the lookup methods read the maps without
        /// taking it.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Providers start empty, so every registration returns null until at least one provider is
        /// added.
        /// </summary>
        public GraphFactories(BaseTemplateEditorContext context)
        {
            this.Context = context;
            Providers = new List<IViewModelProvider>();
        }

        /// <summary>
        /// Get a viewModel related to its argument model.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public GraphObject RegisterViewModel(object model, IList<object> args = null)
        {
            lock (lockObject)
            {
                GraphObject generated = null;

                // A model that is already recorded returns null here rather than its existing view
                // model; callers look that up with GetEntityViewModel. The model is recorded
                // before the providers are asked, so it stays recorded even when no view model is
                // produced, and later calls for it also return null.
                if (!models.Contains(model))
                {
                    models.Add(model);
                    GraphObject viewModelGenerated = GetViewModelProvided(model, args);

                    if (viewModelGenerated == null)
                    {
                        return null;
                    }

                    // Maps the pair, may complete waiting bindings and assigns the graphic design;
                    // subclasses hook in here.
                    OnViewModelProvided(model, viewModelGenerated);
                    generated = viewModelGenerated;
                }
                return generated;
            }
        }

        /// <summary>
        /// Release the graphobject reference
        /// </summary>
        /// <param name="graphObject"></param>
        /// <returns></returns>
        public void UnregisterViewModel(ViewModelBase graphObject)
        {
            lock (lockObject)
            {
                // The view model's bindings are released only when its model is still mapped, so a
                // second call for the same object skips this block.
                if (graphObject != null && graphObject.Model != null && viewModelMapper.ContainsKey(graphObject.Model))
                {
                    /** Freeing the binding before deleting the ViewModel **/

                    List<GraphBindingViewModel> bindingList = GetBindings((Entity)graphObject.Model)
                        .OfType<GraphBindingViewModel>().ToList();

                    // The binding models go into the incomplete list before the canvas deletes
                    // them. If a port-container view model for the same entity registers later,
                    // TryToCompleteBinding can then offer them to the graph again.
                    foreach (var item in bindingList)
                    {
                        incompleteBindings.Add((Binding)item.Model);
                    }

                    Context.Graph.TryDeleteBindings(bindingList);

                    viewModelMapper.Remove(graphObject.Model);
                }

                // This check is independent of the mapper check, so a model that was recorded but
                // never got a view model is also forgotten here.
                if (graphObject != null && models.Contains(graphObject.Model))
                {
                    models.Remove(graphObject.Model);
                }
            }
        }

        /// <summary>
        /// A null model gives null without asking any provider.
        /// </summary>
        private GraphObject GetViewModelProvided(object model, IList<object> args = null)
        {
            GraphObject graphObject = null;
            if (model != null)
            {
                graphObject = GetViewModelProvided(Providers, Context, model, args);
            }
            return graphObject;
        }

        protected virtual void OnViewModelProvided(Object model, GraphObject generated)
        {
            // Dictionary.Add throws if the model is already mapped; RegisterViewModel avoids this
            // by checking the models list first.
            viewModelMapper.Add(model, generated);

            // Only port containers can be binding ends, since RegisterBindingViewModel requires
            // IPortContainer on both sides, so only they trigger completion of waiting bindings.
            if (generated is IPortContainer)
            {
                TryToCompleteBinding((Entity)model);
            }

            var designedObject = generated as IDesignedObject;

            if (designedObject != null)
            {
                // For an included template, the design is looked up by its target base template
                // instead of by the model itself.
                designedObject.GraphicDesign = this.Context.GetGraphicDesign(generated is IIncludedTemplate ? (generated as IIncludedTemplate).GetTargetBaseTemplate() : model);
            }
        }

        public IEnumerable<GraphObject> GetEntitiesViewModel()
        {
            // Only keys that are Entity instances are used; every other kind of key in the map is
            // skipped.
            return this.GetEntitiesViewModel(
                viewModelMapper.Select<KeyValuePair<Object, GraphObject>, Object>(i => { return i.Key; }).OfType<Entity>());
        }

        public IEnumerable<GraphObject> GetEntitiesViewModel(IEnumerable<Entity> sender)
        {
            // ToList builds the result at once, so it is a snapshot; an entity with no view model
            // gives a null entry.
            return sender.Select(GetEntityViewModel).ToList();
        }

        public GraphObject GetEntityViewModel(Entity model)
        {
            GraphObject graphObject = null;
            if (viewModelMapper.ContainsKey(model))
            {
                graphObject = viewModelMapper[model];
            }
            else
            {
                // The fallback matches on the Key property, so a different Entity instance with
                // the same Key still finds the existing view model; if neither lookup succeeds the
                // result is null.
                Entity equalsKey = viewModelMapper.Keys.OfType<Entity>().FirstOrDefault(v => v.Key == model.Key);
                graphObject = equalsKey != null ? viewModelMapper[equalsKey] : null;
            }
            return graphObject;
        }

        public void UnregisterBindingsViewModel(IEnumerable<IGraphBinding> oldBindings)
        {
            // The lock is held across the loop; Monitor locks are reentrant, so the nested lock in
            // UnregisterBindingViewModel succeeds on the same thread.
            lock (lockObject)
            {
                foreach (var oldBinding in oldBindings)
                {
                    this.UnregisterBindingViewModel(oldBinding);
                }
            }
        }

        internal void UnregisterBindingViewModel(IGraphBinding model, bool keepInMemory = false)
        {
            lock (lockObject)
            {
                // With keepInMemory set the call does nothing, and the map entries stay in place.
                if (model != null && !keepInMemory)
                {
                    // Both the object passed in and, for a GraphBindingViewModel, its Model are
                    // tried as keys, so the entry goes whichever of the two was used.
                    if (bindingsMapper.ContainsKey(model))
                    {
                        bindingsMapper.Remove(model);
                    }

                    var graphBinding = model as GraphBindingViewModel;

                    if (graphBinding != null)
                    {
                        if (bindingsMapper.ContainsKey(graphBinding.Model))
                        {
                            bindingsMapper.Remove(graphBinding.Model);
                        }

                        if (bindings.Contains(graphBinding.Binding))
                        {
                            bindings.Remove(graphBinding.Binding);
                        }

                        // Ends are refreshed only for bindings the context does not report as
                        // expected. The map entry is already gone, so when each end recomputes its
                        // state GetBindings no longer counts this binding.
                        if (!this.Context.IsExpectedBinding(graphBinding.Binding))
                        {
                            // When deleting a bound object, the bindings stays in the canvas.
                            // To release the destroying ownership, notify the new bindings' states
                            UpdateBindingObjects(model);
                        }
                    }
                }
            }
        }

        public IGraphBinding RegisterBindingViewModel(Binding model)
        {
            lock (lockObject)
            {
                IGraphBinding binding = null;
                // A binding that is already mapped, or that lacks a source or destination, gives
                // null and is not queued.
                if (!bindingsMapper.ContainsKey(model) && model.Source != null && model.Destination != null)
                {
                    // If either end has no view model yet, the binding is queued once (duplicates
                    // are skipped) and null is returned. It is retried when the missing end
                    // registers as a port container.
                    if (!viewModelMapper.ContainsKey(model.Source) || !viewModelMapper.ContainsKey(model.Destination))
                    {
                        if (!incompleteBindings.Contains(model))
                        {
                            this.incompleteBindings.Add(model);
                        }

                        return null;
                    }

                    var source = viewModelMapper[model.Source] as IPortContainer;
                    var target = viewModelMapper[model.Destination] as IPortContainer;

                    // If both ends are mapped but either is not an IPortContainer, the result is
                    // null and the binding is not queued.
                    if (source != null && target != null)
                    {
                        // Binding view models come from the same providers as entities; both ends
                        // are set before OnBindingProvided tells them about the change.
                        var viewModel = (IGraphBinding)GetViewModelProvided(model);
                        viewModel.DestinationViewModel = target;
                        viewModel.SourceViewModel = source;
                        OnBindingProvided(model, viewModel);

                        binding = viewModel;
                    }
                }

                return binding;
            }
        }

        public IEnumerable<IGraphBinding> GetBindingsViewModel(IEnumerable<Binding> sender)
        {
            return sender.Select(GetBindingViewModel).ToList();
        }

        public IGraphBinding GetBindingViewModel(Binding model)
        {
            IGraphBinding graphBinding = null;

            // Gives null for any binding not mapped yet, including those still waiting in the
            // incomplete list.
            if (bindingsMapper.ContainsKey(model))
            {
                graphBinding = bindingsMapper[model];
            }
            return graphBinding;
        }

        public IEnumerable<IGraphBinding> GetBindings(GraphObject sender)
        {
            // Matches on the end view models using Equals; the query is lazy and reads the map
            // only when it is enumerated.
            return bindingsMapper.Values.Where(b => b.DestinationViewModel.Equals(sender) || b.SourceViewModel.Equals(sender));
        }

        public IEnumerable<IGraphBinding> GetBindings(Entity sender)
        {
            // Matches on the binding's own Source and Destination models rather than their view
            // models, and skips null entries.
            return bindingsMapper.Values.Where(b => b != null && ((b.Destination != null && b.Destination.Equals(sender)) || (b.Source != null && b.Source.Equals(sender))));
        }

        protected virtual void OnBindingProvided(Binding model, IGraphBinding generated)
        {
            // A binding that is already mapped has its entry overwritten instead of Add throwing.
            if (bindingsMapper.ContainsKey(model))
            {
                bindingsMapper[model] = generated;
            }
            else
            {
                bindingsMapper.Add(model, generated);
            }

            UpdateBindingObjects(generated);

            // The binding leaves the waiting list only here, once its view model exists; this is
            // how queued bindings get cleared.
            if (incompleteBindings.Contains(model))
            {
                incompleteBindings.Remove(model);
            }
        }

        private void TryToCompleteBinding(Entity newEntity)
        {
            if (incompleteBindings.Count > 0)
            {
                // Ends are compared with == against the newly registered entity; only bindings
                // touching it are offered to the editor's graph, and the rest keep waiting.
                List<Binding> bindingsToComplete = incompleteBindings.Where(b => b.Source == newEntity || b.Destination == newEntity).ToList();

                if (bindingsToComplete.Any())
                {
                    Context.Editor.Graph.TryAddBindings(bindingsToComplete, true);
                }
            }
        }

        /// <summary>
        /// Updates all the Bound Objects Context of the specified binding,
        /// </summary>
        /// <param name="sender"></param>
        private void UpdateBindingObjects(IGraphBinding sender)
        {
            // Each end is told whether it has at least one binding left: an end that had two
            // bindings and lost one gets true, an end with none left gets false.
            var destinationPortChild = sender.DestinationViewModel as IBindableObject;
            if (destinationPortChild != null)
            {
                destinationPortChild.OnBindingsUpdated(GetBindings(destinationPortChild as GraphObject).Any());
            }

            var sourceChild = sender.SourceViewModel as IBindableObject;
            if (sourceChild != null)
            {
                sourceChild.OnBindingsUpdated(GetBindings(sourceChild as GraphObject).Any());
            }
        }

        protected override void CleanUpmanagedResources()
        {
            models.Clear();
            bindings.Clear();

            viewModelMapper.Clear();
            bindingsMapper.Clear();
            Providers.Clear();

            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Chooses a view model type for the model: an exact match wins at once, otherwise the
        /// best-ranked designed type among GraphObject view models is used.
        /// </summary>
        private static GraphObject GetViewModelProvided(
            IEnumerable<IViewModelProvider> providers,
            TemplatizationContext context, object model,
            IList<object> args = null)
        {
            var viewsInfo = new List<ViewModelInfo>();
            var modelType = model.GetType();
            GraphObject generated = null;

            // Where and Select are lazy, so once an exact match is found later providers are not
            // even asked CanProvideViewModel.
            foreach (var info in providers
                .Where(provider => provider.CanProvideViewModel(model, context))
                .Select(provider => provider.GetViewModelContextInfo(model, context)))
            {
                // A provider whose view model type equals the model's runtime type ends the search
                // at once.
                if (info.TypeViewModel == modelType)
                {
                    generated = CreateViewModel(info.TypeViewModel, context, model, args) as GraphObject;
                    break;
                }

                viewsInfo.Add(info);
            }

            if (generated == null && viewsInfo.Any())
            {
                // Only infos whose view model type is GraphObject or a subclass are ranked, by
                // their designed type.
                var sorted = viewsInfo
                    .Where(i => i.TypeViewModel.IsClassOrSubclass(typeof(GraphObject)))
                    .Select(o => o.TypeDesigned)
                    .ToList();

                // The order comes from TypeComparer, and the first type after sorting decides
                // which info is used.
                sorted.Sort(TypeComparer.Instance);

                var viewModelInfo = viewsInfo.FirstOrDefault(o => o.TypeDesigned == sorted[0]);

                generated = viewModelInfo == null ? null : 
                    CreateViewModel(viewModelInfo.TypeViewModel, context, model, args) as GraphObject;
            }

            return generated;
        }

        private static object CreateViewModel(Type type, IContentContext context, object model, IList<object> args)
        {
            object viewModel = null;

            // The view model type needs a public constructor taking (model, ViewFrame), or (model,
            // ViewFrame, args) when args are given; otherwise Activator throws
            // MissingMethodException.
            if (args == null)
            {
                viewModel = Activator.CreateInstance(type, model, context.ViewFrame);
            }
            else
            {
                viewModel = Activator.CreateInstance(type, model, context.ViewFrame, args);
            }

            return viewModel;
        }
    }
}
