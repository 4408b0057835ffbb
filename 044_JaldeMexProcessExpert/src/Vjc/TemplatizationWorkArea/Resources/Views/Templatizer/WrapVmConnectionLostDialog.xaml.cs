namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Templatizer
{
    using System;
    using Controls;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Interaction logic for WrapVmConnectionLostDialog.xaml: tells that the wrap's machine is no longer
    /// connected; its view model (the DataContext) answers the OK.
    /// </summary>
    public partial class WrapVmConnectionLostDialog : BaseModalDialog
    {
        /// <summary>
        /// Initializes a new instance of the WrapVmConnectionLostDialog class.
        /// </summary>
        public WrapVmConnectionLostDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Raised once the user has answered the dialog: the view model's ResultFeedback.
        /// </summary>
        public event Action ResultFeedback
        {
            add { ((WrapVmConnectionLostViewModel)this.DataContext).ResultFeedback += value; }
            remove { ((WrapVmConnectionLostViewModel)this.DataContext).ResultFeedback -= value; }
        }
    }
}
