using System.Windows;
using System.Windows.Controls;
using yWorks.Utils;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    /// <summary>
    /// Class CompositeEditorControl
    /// </summary>
    public class CompositeEditorControl : TemplateEditorControl
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeEditorControl"/> class.
        /// </summary>
        public CompositeEditorControl( )
        {
        }

        #endregion
    }
}
