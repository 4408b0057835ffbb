/*
 * Graph port whose horizontal connector alignment defaults to Right.
 */
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class GraphPortRight : GraphPort
    {
        #region Constructors

        // add dynamic prop change rules
        static GraphPortRight()
        {
            // Overriding metadata in the static constructor changes the default only for this
            // type. A value set locally on an instance still wins.
            BasePort.HorizontalConnectorAlignmentProperty.OverrideMetadata(
                typeof(GraphPortRight),
                new FrameworkPropertyMetadata(HorizontalAlignment.Right));
        }

        #endregion
    }
}
