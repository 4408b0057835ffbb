/*
 * Bridges a view frame to the TemplatizerViewModel that owns it. Commands reach the owning
 * templatizer through OwnerFrameViewModel. The class answers every contextual help request with
 * one fixed help context, exposes no model, loads nothing and ignores notifications.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Support;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    public class VjcTemplatizerViewModel : FrameContent, IViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// TemplatizerImportCommand reads this property to act on the owning templatizer.
        /// </summary>
        public TemplatizerViewModel OwnerFrameViewModel { get; set; }
        public IViewFrame Frame { get; set; }

        public object Model
        {
            get
            {
                return null;
            }
        }

        public VjcTemplatizerViewModel(IViewFrame frame, TemplatizerViewModel ownerViewModel)
        {
            Frame = frame;
            OwnerFrameViewModel = ownerViewModel;
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Always true, so GetHelpContext answers every help request.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every request maps to the GT.SelectGenie help key.
            return new HelpContext("GT.SelectGenie", false, string.Empty);
        }
        #endregion

        public override void LoadDataContext()
        {
        }

        protected override void OnNotification(NotificationItemBase message)
        {
        }
    }
}
