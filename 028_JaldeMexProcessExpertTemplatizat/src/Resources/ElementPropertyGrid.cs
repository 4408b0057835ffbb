/*
 * Property grid that makes the identifier property read-only when its data context is an inspector
 * constituent whose model type is "Equipment", and editable for any other context. The check runs
 * on load and on each data context change, so the lock follows the item being shown.
 */
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.Data.PropertyGrid;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources
{
#pragma warning disable 1591
    // Specific property grid with key attribute
    public class ElementPropertyGrid: BasePropertyGrid
    {
        public ElementPropertyGrid()
        {
            Loaded += OnLoaded;
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            EnableDisableIdentifierColumn();
        }

        private void EnableDisableIdentifierColumn()
        {
            var constituentViewModel = DataContext as InspectorConstituentViewModel;
            // The definition is found by comparing display names with the localized identifier
            // text; if nothing matches, no definition is changed.
            var firstMatch = PropertyDefinitions.Where(property => property.DisplayName ==
                                                          TextResources.SWIdentifier).
                                                          FirstOrDefault();

            if (firstMatch != null)
            {
                // A null or non-constituent context fails this test, so the identifier becomes
                // editable.
                if (constituentViewModel != null && constituentViewModel.Model.Type == "Equipment")
                {
                    firstMatch.IsReadOnly = true;
                    return;
                }
                firstMatch.IsReadOnly = false;
            }     
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            EnableDisableIdentifierColumn();
        }
    }
#pragma warning restore 1591
}
