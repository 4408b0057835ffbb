using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// StyleSelector class used to select a style corresponding to the port (A or B) of the item.
    /// </summary>
    public class RoleElementarySelector : StyleSelector
    {
        public Style RoleA { get; set; }
        public Style RoleB { get; set; }
        /// <summary>
        /// StyleSelector just return the Style corresponding to the port of the item.
        /// </summary>
        /// <param name="item">An IPortChild instance to check its port</param>
        /// <param name="container">Unused</param>
        /// <returns>The approriate style corresponding to the port</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // The item must implement IPortChild, otherwise the cast throws. Port A gets RoleA,
            // and every other port gets RoleB.
            return ((IPortChild)item).GraphPortViewModel.IsPortA ? RoleA : RoleB;
        }
    }

}
