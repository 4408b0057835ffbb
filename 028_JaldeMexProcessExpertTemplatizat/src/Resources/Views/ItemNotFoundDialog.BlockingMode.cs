using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    public partial class ItemNotFoundDialog
    {
        /// <summary>
        /// What the dialog blocks while it is shown; the host that shows it sets it.
        /// </summary>
        public ModalDialogBlockingMode BlockingMode { get; set; }
    }
}
