/*
 * Picks an item style in a fixed order: compartment view models get Compartment, view models whose
 * Model is a Complex get Complex, and anything else gets Simple.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace proposed by design team")]
    public class ItemStyleSelector : StyleSelector
    {
        public Style Compartment { get; set; }

        public Style Simple { get; set; }

        public Style Complex { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // This test runs first, so Compartment wins over the Complex test below.
            if (item is GraphCompartmentViewModel)
            {
                return this.Compartment;
            }

            if (item is ProcessExpert.ClientEssentials.UIFramework.ViewModelBase)
            {
                // The Model's runtime type decides; a null Model or any other model type falls
                // through to Simple.
                if (((ProcessExpert.ClientEssentials.UIFramework.ViewModelBase)item).Model is Complex)
                {
                    return this.Complex;
                }
            }

            // Null items and items that are not view models also get Simple.
            return this.Simple;
        }
    }
}
