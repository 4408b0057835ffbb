/*
 * Code-behind for a settings dialog that only loads its XAML and implements the ICommonDialog
 * members, with an empty command header and a settable AssociatedTargets list; it has no event
 * handlers or logic of its own beyond that.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Interaction logic for GlobalSettingsDialog.xaml
    /// </summary>
    public partial class GlobalSettingsDialog : BaseModalDialog, ICommonDialog, IBaseDialog, IModalDialog
    {
        #region Constructor

        public GlobalSettingsDialog()
        {
            InitializeComponent();
        }

        #endregion // Constructor

        #region ICommonDialog Members

        public string CommandHeader
        {
            // The header is always an empty string, unlike the other dialogs, which return a
            // resource string.
            get { return ""; }
        }

        public IList<object> AssociatedTargets { get; set; }
        #endregion

    }
}
