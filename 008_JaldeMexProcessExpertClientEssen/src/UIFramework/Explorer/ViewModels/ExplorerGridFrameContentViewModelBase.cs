using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Collections.Extensions;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    using Application = System.Windows.Application;

   using ProcessExpert.Utilities.Extensions;

   /// <summary>
   /// Base class for all view models that contain a grid.
   /// </summary>
   public abstract class ExplorerGridFrameContentViewModelBase : FrameContent
   {
      private readonly IInnerContentContainerTreeItemViewModel parent;
      private INotifyCollectionChanged gridItems;
      
      private bool allowMultiSelection;

      /// <summary>
      /// Returns the grid elements.
      /// <see cref="IExplorerTreeItemViewModel"/> elements are recommended.
      /// </summary>
      /// <returns>An object will all grid elements.</returns>
      protected abstract INotifyCollectionChanged GridItemsProvider();

      /// <summary>
      /// Gets all grid elements.
      /// <see cref="IExplorerTreeItemViewModel"/> elements are recommended.
      /// </summary>
      public INotifyCollectionChanged GridItems
      {
         get
         {
            return this.gridItems;
         }

         set
         {
            if (ReferenceEquals(this.gridItems, value))
            {
               return;
            }

            // Moves the collection change handler from the old collection to the new one before
            // the field is replaced.
            OnGridItemsChanged(this.gridItems, value);
            this.gridItems = value;
            this.RaiseViewModelPropertyChanged(() => this.GridItems);
         }
      }

      private void OnGridItemsChanged(INotifyCollectionChanged oldItems, INotifyCollectionChanged newItems)
      {
         if (oldItems != null)
         {
            oldItems.CollectionChanged -= OnGridItemsCollectionChanged;
         }

         if (newItems != null)
         {
            newItems.CollectionChanged += OnGridItemsCollectionChanged;
         }
      }

      private void OnGridItemsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
      {
         if (this.parent != null)
         {
            var items = (System.Collections.IEnumerable)this.GridItems;
            // An empty grid collapses the parent and removes its inner content; the first item
            // added makes this grid the inner content again.
            if (items.Count() == 0)
            {
               this.parent.IsInnerContentExpanded = false;
               this.parent.HasInnerContentToExpand = false;
               this.parent.TryChangeInnerContent(null, false);
            }
            else if (items.Count() > 0 && this.parent.InnerContent == null)
            {
               this.parent.TryChangeInnerContent(this, true);
            }
         }
      }

      /// <summary>
      /// Creates a new instance of this object and initializes it with the given data.
      /// </summary>
      /// <param name="parent">Parent folder.</param>
      protected ExplorerGridFrameContentViewModelBase(IInnerContentContainerTreeItemViewModel parent)
      {
         // Starts busy; LoadDataContext fills the items and then reports loading finished.
         this.IsBusy = true;
         this.parent = parent;
      }

      /// <summary>
      /// True if multi selection is enabled in the grid.
      /// </summary>
      public bool AllowMultiselection
      {
         get
         {
            return this.allowMultiSelection;
         }
         set
         {
            this.allowMultiSelection = value;
            OnAllowMultiselectionChanged();
         }
      }

      /// <summary>
      /// Exposes the <see cref="GridViewDataControlViewModel"/> used for retrieving the selected items
      /// from the grid that holds instances.
      /// </summary>
      public GridViewDataControlViewModel GridDataViewModel
      {
         get;
         protected set;
      }

      /// <summary>
      /// Triggered when <see cref="AllowMultiselection"/> is changed.
      /// </summary>
      protected virtual void OnAllowMultiselectionChanged()
      {
         // A selection view model exists only while multi selection is on; turning it off drops it
         // and its selection.
         this.GridDataViewModel = this.AllowMultiselection ? new GridViewDataControlViewModel(null, this.parent) : null;
      }

      /// <summary>
      /// Clears the grid selection for all instances if <see cref="AllowMultiselection"/> is set to true.
      /// </summary>
      public void ClearInstancesSelection()
      {
         if (this.GridDataViewModel != null)
         {
            this.GridDataViewModel.ClearSelection();
         }
      }

      public override void LoadDataContext()
      {
         // Items must be created on the UI thread, since their collection is bound to the grid.
         DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => GridItems = GridItemsProvider());
         LoadDataContextFinished();
      }

      protected override void OnNotification(NotificationItemBase message)
      {
      }

      protected override void CleanUpmanagedResources()
      {
         // GridItems may still be unset if the data context was never loaded; it is unsubscribed
         // before disposal so disposing raises no handler calls.
         if (GridItems != null)
         {
            GridItems.CollectionChanged -= OnGridItemsCollectionChanged;
         }

         IDisposable disposableItems = this.GridItems as IDisposable;
         if (disposableItems != null)
         {
            disposableItems.Dispose();
         }

         this.ClearInstancesSelection();
         base.CleanUpmanagedResources();
      }
   }
}
