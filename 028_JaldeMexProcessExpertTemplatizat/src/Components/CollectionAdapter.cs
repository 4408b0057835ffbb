/*
 * Mirrors an observable model collection as an ObservableCollection of view models for binding.
 * Construction runs Initialize, which builds view models for every current model, publishes them
 * as Collection, raises CollectionGeneratedEventHandler, and only then subscribes to the model's
 * CollectionChanged. Later Add and Remove notifications go through the application dispatcher,
 * where new models become view models inserted at matching positions and removed models are found
 * through a model-to-view-model dictionary. Subclasses adjust creation, the target collection,
 * deletion follow-up and the generated notification through virtual hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ComponentModel;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    using Application = System.Windows.Application;
    /// <summary>
    /// Passed to ViewModelGeneratedEventHandler subscribers once per generated view model; if
    /// Cancel is true after the handlers return, GenerateViewModels takes that view model back out
    /// of the batch it is building.
    /// </summary>
    public class ViewModelGeneratedEventArgs : EventArgs
    {
        public bool Cancel { get; set; }

        /// <summary>
        /// Keeps the generated view model in the list once its generation completes (undoes a Cancel).
        /// </summary>
        public void ContinueWhenCompleted()
        {
            Cancel = false;
        }

        public ViewModelGeneratedEventArgs()
        {
        }
    }

    /// <summary>
    /// T is the model type used to filter change notifications, and items in Add or Remove
    /// notifications that are not T are skipped; TVm is the view-model type kept in Collection.
    /// </summary>
    public class CollectionAdapter<T,TVm> : ObservableViewModelBase
    {

        /// <summary>
        /// Source of change notifications; Initialize also casts it to IEnumerable, so it must
        /// enumerate its items as well.
        /// </summary>
        private readonly INotifyCollectionChanged collectionModel;

        /// <summary>
        /// Supplies the context and the view-model factory used by CreateViewModel.
        /// </summary>
        protected readonly IViewFrame ViewFrame;

        private ObservableCollection<TVm> collection;
        /// <summary>
        /// Optional per-model argument builder; when null, the base CreateViewModel passes null as
        /// the arguments.
        /// </summary>
        protected Func<object, object> DefaultArguments { get; private set; }

        /// <summary>
        /// Kept so CleanUpmanagedResources can detach exactly the handler given to the constructor.
        /// </summary>
        readonly ViewModelGeneratedEventHandler defaultPostGenerate;

        /// <summary>
        /// Checked on every GenerateViewModels call, for the initial load and for later additions
        /// alike; a rejected model gets no view model and no mapper entry.
        /// </summary>
        private readonly Func<object, bool> oneTimeFilter;

        /// <summary>
        /// Raised in GenerateViewModels for each new view model that derives from
        /// ObservableViewModelBase, after it has been added to the batch.
        /// </summary>
        public event ViewModelGeneratedEventHandler ViewModelGeneratedEventHandler;

        /// <summary>
        /// Raised once per view model placed by AddChildren, with the view model as sender and its
        /// index, or 0 when IgnoreIndex is set.
        /// </summary>
        public event NotifyCollectionChangedEventHandler ItemAdded;

        /// <summary>
        /// Raised after a view model is removed because its model was removed; the arguments carry
        /// that view model as the old item.
        /// </summary>
        public event NotifyCollectionChangedEventHandler ItemDeleted;

        public event CollectionGeneratedEventHandler CollectionGeneratedEventHandler;

        /// <summary>
        /// When true, added view models are appended whatever the model's index, and ItemAdded
        /// reports index 0.
        /// </summary>
        public bool IgnoreIndex
        {
            get; set;
        }

        /// <summary>
        /// Null when the frame's context is not a TemplatizationContext; the add and delete paths
        /// then skip their disposed check.
        /// </summary>
        public TemplatizationContext Context { get { return ViewFrame.ContextInfo as TemplatizationContext; } }
        
        public ObservableCollection<TVm> Collection
        {
            get { return collection; }
            // Raising the change lets bindings follow a replaced collection, including the null
            // assigned during cleanup.
            private set
            {
                collection = value;
                RaiseViewModelPropertyChanged("Collection");
            }
        }

        public CollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable)
            : this(frame, enumerable, null)
        {}

        public CollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments)
            : this(frame, enumerable, arguments, null)
        {}

        public CollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments,
            ViewModelGeneratedEventHandler postGenerate)
            : this(frame, enumerable, arguments, postGenerate, null)
        { }

        public CollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments,
            ViewModelGeneratedEventHandler postGenerate,Func<object,bool> onetimeFilter)
            : this(frame,enumerable,arguments,postGenerate,onetimeFilter,null)
        { }

        /// <summary>
        /// Lets a removal notification, which carries models, find the view model to delete; keys
        /// compare by the model's own equality.
        /// </summary>
        readonly Dictionary<Object, TVm> mapper = new Dictionary<object, TVm>();

        /// <summary>
        /// All shorter overloads chain here. Initialize runs inside this constructor, so subclass
        /// overrides of its hooks run before the subclass constructor bodies.
        /// </summary>
        public CollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments,
            ViewModelGeneratedEventHandler postGenerate = null,Func<object,bool> onetimeFilter = null,CollectionGeneratedEventHandler collectionGeneratedEvent = null)
        {
            ViewFrame = frame;
            oneTimeFilter = onetimeFilter;
            collectionModel = enumerable;
            DefaultArguments = arguments;
            if (postGenerate != null)
            {
                defaultPostGenerate = postGenerate;
                ViewModelGeneratedEventHandler += defaultPostGenerate;
            }
            if (collectionGeneratedEvent != null)
                CollectionGeneratedEventHandler += collectionGeneratedEvent;
            Initialize();
        }

        protected virtual void OnInitialized()
        {
        }

        protected virtual void CollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are mirrored; Reset leaves Collection as it is, and Move or
            // Replace throw NotSupportedException.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    TryAddChildren(e.NewItems.OfType<T>(), e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    TryDeleteChildren(e.OldItems.OfType<T>());
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Builds a separate collection without touching Collection; Initialize publishes it whole,
        /// while AddChildren copies its items one by one. Example: three models whose second the
        /// filter rejects yield two view models.
        /// </summary>
        protected ObservableCollection<TVm> GenerateViewModels(IEnumerable newModels)
        {
            var collection = CreateModelCollection();
            foreach (var item in newModels)
            {
                if (oneTimeFilter != null && !oneTimeFilter(item))
                {
                    continue;
                }

                var viewModel = CreateViewModel(item);
                // A model for which the factory returns null stays unmapped, so its later removal
                // is ignored.
                if (viewModel == null)
                {
                    continue;
                }
              
                var eventArgs = new ViewModelGeneratedEventArgs();                
                // Added before the handlers run so they see it in place; a Cancel then takes it
                // back out.
                collection.Add(viewModel);
                var observableObject = viewModel as ObservableViewModelBase;                

                // View models not deriving from ObservableViewModelBase are kept without raising
                // the event.
                if ((ViewModelGeneratedEventHandler != null) && (observableObject != null))
                {
                    ViewModelGeneratedEventHandler(observableObject, eventArgs);                   
                }

                if (eventArgs.Cancel)
                {
                    collection.Remove(viewModel);
                }

                // Records the pair that DeleteColumns looks up when the model is later removed.
                mapper.UpdateValue(item, viewModel);

            }

            return collection;
        }

        /// <summary>
        /// Override to supply a derived ObservableCollection for each generated batch.
        /// </summary>
        protected virtual ObservableCollection<TVm> CreateModelCollection()
        {
            return new ObservableCollection<TVm>();
        }

        /// <summary>
        /// Called with each generated batch before it is published in Initialize or inserted in
        /// AddChildren.
        /// </summary>
        protected virtual void OnPreGenerateViewModels(IEnumerable newCollection)
        {
        }

        protected void OnGenerateViewModels(IEnumerable newCollection, bool isPreview)
        {
            if (CollectionGeneratedEventHandler != null)
                CollectionGeneratedEventHandler(this, new CollectionGeneratedEventArgs { Enumerable = newCollection, IsPreview =  isPreview});
        }

        /// <summary>
        /// Reports the whole Collection, not only the batch just added, with IsPreview false.
        /// </summary>
        protected virtual void OnGenerateViewModels()
        {
            OnGenerateViewModels(Collection, false);
        }

        /// <summary>
        /// Delegates to the frame's view-model factory and casts the result to TVm.
        /// </summary>
        protected virtual TVm CreateViewModel(Object model)
        {
            return (TVm)ViewFrame.ViewModelFactory.CreateViewModel(model, ViewFrame, DefaultArguments == null ? null : DefaultArguments(model), null);
        }

        protected virtual void Initialize()
        {
            // Collection is set before the subscription below, so the add and remove handlers
            // always find it assigned.
            var newTemp = GenerateViewModels((IEnumerable)collectionModel);
            OnPreGenerateViewModels(newTemp);
            Collection = newTemp;
            OnGenerateViewModels();
            collectionModel.CollectionChanged += CollectionChanged;
            OnInitialized();
        }

        private void TryAddChildren(IEnumerable<T> newChildren, int newStartingIndex)
        {
            // The add runs through DispatchHelper.MarshalIfNeeded with the application's
            // Dispatcher.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => AddChildren(newChildren, newStartingIndex));
        }

        /// <summary>
        /// Index 0 puts the item at the front, unless IgnoreIndex is set or the list is empty, in
        /// which case it is appended.
        /// </summary>
        public void TryAddChild(TVm newChild)
        {
            TryAddChild(newChild, 0);
        }

        public void TryAddChild(TVm newChild, int index)
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => AddChild(newChild, index));
        }

        /// <summary>
        /// Unlike TryAddChild, ignores IgnoreIndex and does nothing for an index outside 0 through
        /// Count.
        /// </summary>
        public void TryInsertChild(int index, TVm newChild)
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => InsertChild(index, newChild));
        }

        /// <summary>
        /// Places a batch at consecutive positions starting at the model's index. Example: two
        /// models added at index 2 give view models at 2 and 3.
        /// </summary>
        private void AddChildren(IEnumerable<T> newChildren, int newStartingIndex)
        {

            // Once the context is disposed, late notifications build no view models.
            if (Context != null && Context.IsDisposed)
                return;


            var generatedViewModels = GenerateViewModels(newChildren);

            OnPreGenerateViewModels(generatedViewModels);

            foreach (var c in generatedViewModels)
            {
                AddChild(c, newStartingIndex);
                
                if (ItemAdded != null)
                    ItemAdded(c, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, c, IgnoreIndex ? 0:newStartingIndex));

                // Advancing the index keeps the batch in source order.
                newStartingIndex++;

            }

            OnGenerateViewModels();
            
        }

        private void InsertChild(int index, TVm item)
        {
            if (index >= 0 && index <= Collection.Count)
            {
                Collection.Insert(index,item);
            }
        }

        private void AddChild(TVm item, int index)
        {
            // Appends when indexes are ignored or the list is empty. Otherwise an index past the
            // end appends, and a negative index drops the item without notice.
            if (IgnoreIndex || Collection.Count == 0)
                Collection.Add(item);
            else
            {
                if (index >=0)
                    Collection.Insert(Math.Min(index, Collection.Count), item);
            }
        }

        private void TryDeleteChildren(IEnumerable<T> oldChildren)
        {
            // Removal also runs through the dispatcher.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => DeleteColumns(oldChildren));
        }

        private void DeleteColumns(IEnumerable<T> oldChildren)
        {
            foreach (var oldChild in oldChildren)
            {
                // Models with no mapper entry, such as filtered ones, are ignored; the entry is
                // dropped after deletion, so a re-added model gets a new view model.
                if (mapper.ContainsKey(oldChild))
                {
                    DeleteChild(mapper[oldChild]);
                    mapper.Remove(oldChild);
                }
            }
        }

        private void DeleteChild(TVm item)
        {
            // With a disposed context this returns before touching Collection or raising
            // ItemDeleted, but DeleteColumns still drops the mapper entry.
            if (Context != null && Context.IsDisposed)
                return;

            Collection.Remove(item);
            if (ItemDeleted != null)
                ItemDeleted(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, null, item, 0));
            // Runs after the view model has left Collection and the event has fired.
            OnDeleteChild(item);
        }

        protected virtual void OnDeleteChild(Object item)
        { }

        /// <summary>
        /// Unsubscribes first so no model event arrives during teardown. Items are disposed before
        /// the list is cleared, and Collection is null afterwards; a collection never generated is skipped.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            collectionModel.CollectionChanged -= CollectionChanged;
            // Only the constructor's handler is detached; other subscribers stay attached.
            ViewModelGeneratedEventHandler -= defaultPostGenerate;
            if (Collection != null)
            {
                foreach (var item in Collection.OfType<ObservableViewModelBase>())
                {
                    item.Dispose();
                }
                Collection.Clear();
                Collection = null;
            }
            mapper.Clear();
            base.CleanUpmanagedResources();
        }
    }
}
