using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Picks the parameter grid cell style from the view-model type. The ParameterChildViewModel
    /// check comes first and so takes precedence.
    /// </summary>
    public class ChildCategoryCellStyleSelector : StyleSelector
    {
        /// <summary>
        /// Gets or sets the deferred parameter child style.
        /// </summary>
        public Style DeferredParameterChildStyle { get; set; }

        /// <summary>
        /// Gets or sets the parameter string type child style.
        /// </summary>
        public Style ParameterStringTypeChildStyle { get; set; }

        /// <summary>
        /// Gets or sets the parameter child style.
        /// </summary>
        public Style ParameterChildStyle { get; set; }

        /// <summary>
        /// Gets or sets the parameter category style.
        /// </summary>
        public Style ParameterCategoryStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            var parameterChidVm = item as ParameterChildViewModel;

            if (parameterChidVm != null)
            {
                // Uses the special string style only for user-defined String parameters whose
                // Format is exactly "Content Repository" (ordinal, case-sensitive). A null Format
                // falls back to the normal child style.
                if (parameterChidVm.Type == CanonicalType.String && !parameterChidVm.IsSystemParameterOrCategoryOrDeferred && parameterChidVm.Format != null
                    && parameterChidVm.Format.Equals("Content Repository"))
                {
                    return this.ParameterStringTypeChildStyle;
                }

                return this.ParameterChildStyle;
            }

            if (item is ParameterCategoryViewModel)
            {
                return this.ParameterCategoryStyle;
            }

            if (item is DeferredParameterChildViewModel)
            {
                return this.DeferredParameterChildStyle;
            }

            // Unknown items get no style from this selector.
            return null;
        }
    }
}
