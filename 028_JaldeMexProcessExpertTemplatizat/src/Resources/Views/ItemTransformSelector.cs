using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// StyleSelector class used to select a Style corresponding to the Direction of the instance.
    /// </summary>
    public class ItemTransformSelector : StyleSelector
    {
        public Style Input { get; set; }
        public Style Output { get; set; }
        public Style InOut { get; set; }
        /// <summary>
        /// StyleSelector just return the Style corresponding to the Direction of the item.
        /// </summary>
        /// <param name="item">A GraphArgumentViewModel instance to check Direction</param>
        /// <param name="container">Unused</param>
        /// <returns>The approriate style corresponding to the Direction</returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // The item must be a GraphArgumentViewModel, otherwise the cast throws. Any direction
            // other than Input or Output, including values added later, falls back to the InOut
            // style.
            switch (((GraphArgumentViewModel)item).Direction)
            {
                case DirectionType.Input: return Input;
                case DirectionType.Output: return Output;
                default: return InOut;
            }
        }
    }
}
