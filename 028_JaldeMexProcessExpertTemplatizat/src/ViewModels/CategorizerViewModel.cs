/*
 * Provides a tool pane view model that holds a list of categories and takes part in drag and drop
 * as both drag source and drag handler. CanDrag accepts a drag only when the dragged item is a
 * categorizer child, offering a move effect and showing the child's design name. GetData wraps the
 * dragged object in a one-element list stored under the IEnumerable<object> type key. On cleanup
 * it turns dragging off and disposes each category before the base cleanup runs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CategorizerViewModel : ToolViewModel, IDragHandler, IDragSource
    {
        #region [Properties]

        private bool allowDrag;
        [RaisePropertyChanged]
        public bool AllowDrag
        {
            set
            {
                if (allowDrag != value)
                {
                    allowDrag = value;
                    RaiseViewModelPropertyChanged("AllowDrag");
                }
            }

            get
            {
                return allowDrag;
            }
        }

        private ObservableCollection<CategorizerCategoryViewModel> categories;
        [RaisePropertyChanged]
        public ObservableCollection<CategorizerCategoryViewModel> Categories
        {
            protected set
            {
                // ObservableCollection has no equality operator, so this is a reference check:
                // assigning a different instance notifies even if its contents match.
                if (categories != value)
                {
                    categories = value;
                    RaiseViewModelPropertyChanged("Categories");
                }
            }
            get
            {
                return categories;
            }
        }

        #endregion

        #region [Constructors]

        public CategorizerViewModel(IViewFrame viewFrame)
            : base(viewFrame)
        {
            Categories = new ObservableCollection<CategorizerCategoryViewModel>();
        }

        #endregion //Constructors [Fields]

        #region [Events, Handlers and Overridden Methods]

        public override void OnEditorStartup()
        {
           
        }

        #endregion

        #region [Methods]

        public virtual IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // The format key is the IEnumerable<object> type and the payload is a list holding
            // only the drag source; one dragged child gives a one-item list.
            return new DataObject(typeof(IEnumerable<object>), new List<object> { dragDropInformation.DragSource });
        }

        public virtual DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            // Starts as a fresh DragStatus. A source that is not a CategorizerChildViewModel gets
            // it back with none of the fields below set.
            var dragStatus = new DragStatus();

            var dragSource = dragDropInformation.DragSource as CategorizerChildViewModel;
            if (dragSource != null)
            {
                dragStatus.DragDropValid = true;
                dragStatus.DropPosition = DragDropPosition.Middle;
                dragStatus.Effects = DragDropEffects.Move;
                // The dragged child's design name becomes the hint text shown during the drag.
                dragStatus.Information = dragSource.GraphicDesign.Name;
                dragStatus.ShowInformation = true;
            }

            return dragStatus;
        }

        public bool CanHandle(IDragSource dragSource)
        {
            return true;
        }

        #endregion

        protected override void CleanUpmanagedResources()
        {
            // Dragging is switched off first, raising the AllowDrag notification, before the
            // categories are disposed.
            AllowDrag = false;

            foreach (var category in Categories)
            {
                category.Dispose();
            }

            base.CleanUpmanagedResources();
        }
    }
}
