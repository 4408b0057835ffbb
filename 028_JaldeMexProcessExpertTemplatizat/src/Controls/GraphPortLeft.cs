/*
 * Graph port whose horizontal connector alignment defaults to Left.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphPortLeft : GraphPort
    {
        #region Constructors

        // add dynamic prop change rules
        static GraphPortLeft()
        {
            // Overriding metadata in the static constructor changes the default only for this
            // type. A value set locally on an instance still wins.
            BasePort.HorizontalConnectorAlignmentProperty.OverrideMetadata(
                typeof(GraphPortLeft),
                new FrameworkPropertyMetadata(HorizontalAlignment.Left));
        }

        #endregion
    }
}
