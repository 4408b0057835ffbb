using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    /// <summary>
    /// External reference style selector
    /// </summary>
    public class ExternalReferenceStyleSelector : StyleSelector
    {
        /// <summary>
        /// External reference system style
        /// </summary>
        public Style System { get; set; }

        /// <summary>
        /// External reference category style
        /// </summary>
        public Style Category { get; set; }

        /// <summary>
        /// External reference simple style
        /// </summary>
        public Style Simple { get; set; }

        /// <summary>
        /// Style selector override
        /// </summary>
        /// <param name="item">Container item</param>
        /// <param name="container">Dependency object container</param>
        /// <returns>Returns the style</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Order matters if one view model type derives from another; the first matching check
            // wins.
            if (item is ExternalReferencesSystemViewModel)
            {
                return System;
            }

            if (item is ExternalReferenceCategoryViewModel)
            {
                return Category;
            }

            // Anything that is neither a system nor a category, including null, gets the simple
            // style.
            return Simple;
        }
    }
}
