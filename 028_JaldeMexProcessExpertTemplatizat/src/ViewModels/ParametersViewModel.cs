/*
 * Hosts the template parameters editor: it shows the base template's categories through a
 * collection adapter and turns drag and drop into reorder commands for categories and parameters.
 * IsReadOnly and AllowDragDrop are kept opposite at construction and on each editor mode change.
 * Categories is created only in OnEditorStartup, so it stays null until the editor starts, and
 * cleanup needs that call to have run first. During a drag, CanDrag vets the source,
 * GetDragOverInformation runs CanDrop and picks a before or after position, and OnDrop sends a
 * ReorderCategory or ReorderParameter command through the context.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Globalization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// A view model to represent a system parameters editor.
    /// </summary>
    public class ParametersViewModel : ToolEditorViewModel, IDropHandler, IDropTarget, IDragHandler, IDragSource, IFeedbackProvider
    {
        /// <summary>
        /// Always the inverse of IsReadOnly while the editor is live; cleanup forces it to false.
        /// </summary>
        private bool allowDragDropInternal;

        private bool isReadOnlyInternal;

        /// <summary>
        /// Null until OnEditorStartup assigns the adapter.
        /// </summary>
        private ParameterCollectionAdapter categoriesInternal;

        /// <summary>
        /// Default constructor for the <see cref="ParametersViewModel"/> class.
        /// </summary>
        public ParametersViewModel(IViewFrame frame, bool isReadOnly)
            : base(frame)
        {
            // IsReadOnly is set first because AllowDragDrop is derived from it.
            IsReadOnly = isReadOnly;
            AllowDragDrop = !IsReadOnly;
            AllowClose = true;
        }

        /// <summary>
        /// Gets the template.
        /// </summary>
        public Entity Model
        {
            get
            {
                // OnEditorStartup casts this entity to Template, so the base template must be a
                // Template at startup.
                return Context.BaseTemplate;
            }
        }

        /// <summary>
        /// Gets or sets whether categories are readonly or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsReadOnly
        {
            get
            {
                return isReadOnlyInternal;
            }

            set
            {
                if (isReadOnlyInternal != value)
                {
                    isReadOnlyInternal = value;
                    RaiseViewModelPropertyChanged(() => IsReadOnly);
                }
            }
        }

        /// <summary>
        /// Gets the categories.
        /// </summary>
        [RaisePropertyChanged]
        public ParameterCollectionAdapter Categories
        {
            get
            {
                return categoriesInternal;
            }

            private set
            {
                if (categoriesInternal != value)
                {
                    categoriesInternal = value;
                    RaiseViewModelPropertyChanged(() => Categories);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether categories may be dragged or dropped.
        /// </summary>
        public bool AllowDragDrop
        {
            get
            {
                return allowDragDropInternal;
            }

            set
            {
                if (allowDragDropInternal != value)
                {
                    allowDragDropInternal = value;
                    RaiseViewModelPropertyChanged(() => AllowDragDrop);
                }
            }
        }

        /// <inheritdoc />
        public override void OnEditorStartup()
        {
            // Throws InvalidCastException if Model is not a Template or its Categories does not
            // implement INotifyCollectionChanged; passing this makes this editor the parameters
            // view model for the adapter.
            Categories = new ParameterCollectionAdapter(Frame, (INotifyCollectionChanged)((Template)Model).Categories, this);
        }

        /// <inheritdoc />
        protected override void CleanUpUnmanagedResources()
        {
            // Releases the adapter, then switches drag and drop off before the base cleanup runs.
            Categories.Dispose();
            AllowDragDrop = false;
            base.CleanUpUnmanagedResources();
        }

        #region Edit Modes

        /// <inheritdoc />
        public override void OnEditorModeChange()
        {
            // Only EditorMode.ReadOnly disables editing and dragging; any other mode enables both.
            IsReadOnly = Context.Editor.Mode == EditorMode.ReadOnly;
            AllowDragDrop = !IsReadOnly;
        }

        #endregion

        #region IDropHandler Members

        /// <inheritdoc />
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // can only happen withing the same tree
            ParameterItemViewModel source = (dragDropInformation.DragSource) as ParameterItemViewModel;
            ParameterItemViewModel target = (dragDropInformation.DropTarget) as ParameterItemViewModel;

            // Ends when an item is dropped on itself, and also when neither end is a
            // ParameterItemViewModel, since both casts then give null.
            if (source == target)
            {
                return;
            }

            // Category -> Category
            if (dragDropInformation.DragSource is ParameterCategoryViewModel && dragDropInformation.DropTarget is ParameterCategoryViewModel)                                       
            {
                // Reorder Category in Template
                Context.Execute(new ReorderCategory
                {
                    Aggregate = Context.BaseTemplate,
                    Target = target.Model,
                    Source = source.Model as Category,
                    IsAfter = dragDropInformation.CurrentDropPosition == DragDropPosition.After
                });
            }

            // Parameter -> Category
            if (dragDropInformation.DragSource is ParameterChildViewModel && dragDropInformation.DropTarget is ParameterCategoryViewModel)
            {
                // A parameter dropped on a category is anchored to that category's edge: After
                // targets its last parameter and Before its first, so the parameter lands at the
                // end or the start. For an empty category, Target is null.
                Context.Execute(new ReorderParameter
                                    {
                                        Aggregate = Context.BaseTemplate,
                                        Source = source.Model as Parameter,
                                        IsAfter = dragDropInformation.CurrentDropPosition == DragDropPosition.After,
                                        Target = dragDropInformation.CurrentDropPosition == DragDropPosition.After ? ((Category)target.Model).Parameters.LastOrDefault() : ((Category)target.Model).Parameters.FirstOrDefault() 
                                    });
            }

            // Parameter -> Parameter
            if (dragDropInformation.DragSource is ParameterChildViewModel && dragDropInformation.DropTarget is ParameterChildViewModel)
            {
                // The three checks are independent; a category dropped on a parameter matches none
                // of them and sends no command, and CanDrop already rejects that pair.
                Context.Execute(new ReorderParameter
                {
                    Aggregate = Context.BaseTemplate,
                    Target = target.Model,
                    Source = source.Model as Parameter,
                    IsAfter = dragDropInformation.CurrentDropPosition == DragDropPosition.After
                });
            }
        }
        #endregion

        #region IFeedbackProvider Members

        /// <inheritdoc />
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // Reuses CanDrop so that hover feedback and drop validity follow the same rules.
            var dragStatus = CanDrop(dragDropInformation);

            if (dragStatus.DragDropValid)
            {
                // Points in the top 10 units of the hovered element mean Before, and lower points
                // mean After; for example, Y = 4 gives Before and Y = 18 gives After.
                var position = feedback.RelativePointToOriginalSource.Y <= 10 ? DragDropPosition.Before : DragDropPosition.After;
                ParameterItemViewModel source = (dragDropInformation.DragSource) as ParameterItemViewModel;
                ParameterItemViewModel target = (dragDropInformation.DropTarget) as ParameterItemViewModel;
                
                dragStatus.DropPosition = position;

                // The message is built only when both ends are parameter items and differ.
                if (source != null && target != null && source != target)
                {
                    // Falls back to the Category name when Identifier is null, for both the source
                    // and the target.
                    var dragSourceName = (((ParameterItemViewModel)dragDropInformation.DragSource).Identifier) ?? ((ParameterItemViewModel)dragDropInformation.DragSource).Category;
                    var dropTargetName = ((ParameterItemViewModel)dragDropInformation.DropTarget).Identifier ?? ((ParameterItemViewModel)dragDropInformation.DropTarget).Category;
                    // Shown to the user, so it uses the current culture; the position appears as
                    // its enum name, Before or After.
                    dragStatus.Information = string.Format(CultureInfo.CurrentCulture, Strings.DropPosition, dragSourceName, position, dropTargetName);
                    dragStatus.ShowInformation = true;
                    dragStatus.DragDropValid = true;
                }
            }
            else
            {
                dragStatus.DragDropValid = false;
            }

            return dragStatus;
        }

        /// <inheritdoc />
        public System.Windows.IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return null;
        }

        #endregion

        #region IDragHandler Members

        /// <inheritdoc />
        public DragStatus CanDrag(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus();
            ParameterItemViewModel source = (dragDropInformation.DragSource) as ParameterItemViewModel;
            ParameterCategoryViewModel sourceCategoryViewModel = source as ParameterCategoryViewModel;
            // Inspects the wrapped child view models; a category holding any deferred parameter
            // child cannot be dragged.
            bool hasDeferrredParameters = sourceCategoryViewModel != null && sourceCategoryViewModel.Children.Collection.Any(i => i is DeferredParameterChildViewModel);

            // Only a move effect is offered, and only for an item that is not a system item, not
            // deferred, and not a category with deferred children.
            if (source != null && !source.IsSystemParameter && !source.IsDeferred && !hasDeferrredParameters)
            {
                dragStatus.DragDropValid = true;
                dragStatus.Effects = System.Windows.DragDropEffects.Move;
                dragStatus.ShowInformation = true;
                return dragStatus;
            }
            
            dragStatus.DragDropValid = false;
            dragStatus.ShowInformation = true;
            dragStatus.Effects = System.Windows.DragDropEffects.None;

            // Later checks overwrite earlier messages: a deferred system item shows the system
            // message, and a category with deferred children always shows the deferred-categories
            // message. A null source gets no message.
            if (source != null)
            {
                if (source.IsDeferred)                
                {
                    dragStatus.Information = Strings.DeferredParameterReorderMessage;
                }

                if (source.IsSystemParameter)
                {
                    dragStatus.Information = Strings.SystemParameterReorderMessage;
                }

                if (hasDeferrredParameters)
                {
                    dragStatus.Information = Strings.DeferredParameterCategoriesReorderMessage;
                }
            }

            return dragStatus;
        }

        /// <inheritdoc />
        public bool CanHandle(IDragSource dragSource)
        {
            // Accepts every drag source; filtering happens in CanDrag and CanDrop.
            return true;
        }

        #endregion

        #region IDropTarget Members

        /// <inheritdoc />
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = new DragStatus();
            ParameterItemViewModel target = (dragDropInformation.DropTarget) as ParameterItemViewModel;
            ParameterItemViewModel source = (dragDropInformation.DragSource) as ParameterItemViewModel;
            
            // The system check runs first, so a system item at either end always gets the system
            // message rather than the generic one.
            if ((target != null && target.IsSystemParameter) || (source != null && source.IsSystemParameter))
            {
                dragStatus.DragDropValid = false;
                dragStatus.ShowInformation = true;
                dragStatus.Information = Strings.SystemParameterReorderMessage;
                dragStatus.Effects = System.Windows.DragDropEffects.None;
                return dragStatus;
            }

            // Equals is called on DragSource, so DragSource must be non-null when this runs.
            var sameItem = dragDropInformation.DragSource.Equals(dragDropInformation.DropTarget);
            var categoryToChildParameter = dragDropInformation.DragSource is ParameterCategoryViewModel && dragDropInformation.DropTarget is ParameterChildViewModel;
            // Compares shown names from the Category property; for example, a parameter whose
            // Category is "<Inputs>" cannot be dropped on the category shown as "<Inputs>".
            var childParameterToItselfCategory = dragDropInformation.DragSource is ParameterChildViewModel && dragDropInformation.DropTarget is ParameterCategoryViewModel && ((ParameterChildViewModel)dragDropInformation.DragSource).Category.Equals(((ParameterCategoryViewModel)dragDropInformation.DropTarget).Category);
            // Rejects a drop on a deferred parameter, or on a category that holds one.
            var hasDeferredParameters = (dragDropInformation.DropTarget is DeferredParameterChildViewModel) || (dragDropInformation.DropTarget is ParameterCategoryViewModel && ((ParameterCategoryViewModel)dragDropInformation.DropTarget).Children.Collection.Any(i => i is DeferredParameterChildViewModel));
            
            // Any one of these cases is enough to refuse the drop with the generic message and no
            // effect.
            if (sameItem || categoryToChildParameter || childParameterToItselfCategory || hasDeferredParameters)
            {
                dragStatus.DragDropValid = false;
                dragStatus.ShowInformation = true;
                dragStatus.Information = Strings.DropNotPossible;
                dragStatus.Effects = System.Windows.DragDropEffects.None;
                return dragStatus;
            }

            // Everything else is a valid move, including category onto category, parameter onto
            // parameter, and parameter onto another category.
            dragStatus.DragDropValid = true;
            dragStatus.Effects = System.Windows.DragDropEffects.Move;
            dragStatus.ShowInformation = true;
            return dragStatus;
        }

        #endregion
    }
}
