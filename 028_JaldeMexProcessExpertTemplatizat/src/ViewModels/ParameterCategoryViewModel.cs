/*
 * Wraps a parameter category for the parameters editor tree, exposing its identifier as the shown
 * name and its parameters as a child collection adapter. The constructor marks the item as a
 * category, flags a category shown as "$System" as a system item, and then builds the Children
 * adapter over the model's parameter collection. Renames go through the context's SetProperty, and
 * the model's later "Identifier" notification is passed on as a Category change so the shown name
 * refreshes. Cleanup disposes the adapter before the base cleanup runs.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The view model for a Category.
    /// </summary>
    public sealed class ParameterCategoryViewModel : ParameterItemViewModel, IDragSource, IDropTarget
    {
        /// <summary>
        /// Default constructor for the <see cref="ParameterCategoryViewModel"/> class.
        /// </summary>
        public ParameterCategoryViewModel(Category model, IViewFrame view, ParametersViewModel parametersViewModel)
            : base(model, view, parametersViewModel)
        {
            IsCategory = true;

            // The check reads the formatted name from the Category getter, not the raw identifier,
            // so "$System" matches only while the category holds no deferred parameter.
            if (Category.Equals("$System"))
            {
                IsSystemParameter = true;
            }

            InitializeMembers();
        }

        /// <inheritdoc />
        public override string Category
        {
            get
            {
                // Any deferred parameter in the category wraps the name in angle brackets; for
                // example, identifier "Inputs" with one DeferredParameter is shown as "<Inputs>".
                // InvariantCulture keeps this format independent of the user's locale.
                if (!((Category)Model).Parameters.Any(i => i is DeferredParameter))
                {
                    return ((Category)Model).Identifier;
                }

                return string.Format(CultureInfo.InvariantCulture, "<{0}>", ((Category)Model).Identifier);
            }

            set
            {
                // The setter does not change view model state directly; the updated name reaches
                // the view through OnModelPropertyChanged.
                Context.SetProperty(Model, "Identifier", value);
            }
        }

        /// <summary>
        /// Gets the category children.
        /// </summary>
        [RaisePropertyChanged]
        public ParameterCollectionAdapter Children
        {
            get
            {
                return childrenInternal;
            }

            private set
            {
                // Notifies only on a real reference change, which avoids redundant rebinding.
                if (childrenInternal != value)
                {
                    childrenInternal = value;
                    RaiseViewModelPropertyChanged(() => Children);
                }
            }
        }

        private ParameterCollectionAdapter childrenInternal;

        /// <summary>
        /// Initializes the members.
        /// </summary>
        private void InitializeMembers()
        {
            // The cast requires the model's Parameters to implement INotifyCollectionChanged;
            // otherwise construction throws InvalidCastException.
            Children = new ParameterCollectionAdapter(Frame, (INotifyCollectionChanged)((Category)Model).Parameters, ParametersViewModel);
        }

        /// <inheritdoc />
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // Category items supply no drag data object.
            return null;
        }

        /// <inheritdoc />
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Identifier changes are raised as Category so bindings read the formatted, possibly
            // bracketed, name again.
            if (e.PropertyName == "Identifier")
            {
                RaiseViewModelPropertyChanged(() => Category);
            }

            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Cleans up any resources that were unmanaged.
        /// </summary>
        protected override void CleanUpUnmanagedResources()
        {
            // Children is assigned in the constructor, so it is set here; it is released before
            // the base cleanup.
            Children.Dispose();
            base.CleanUpUnmanagedResources();
        }
    }
}
