/*
 * Frame content that shows a properties view model inside a frame. The object given to the
 * constructor is held as ViewModel. LoadDataContext assigns that object again to raise a change
 * notification, roots the frame content at the object's Model and then reports that loading has
 * finished. Notifications reaching this content are ignored.
 */
using System.ComponentModel.DataAnnotations;
// using CommonResources.Commands; (no such namespace; nothing of it is used)
using JaldeMex.ProcessExpert.Core.CoreModelService.Model;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// <see cref="FrameContent"/> to show <see cref="PropertiesViewModel"/>.
    /// </summary>
    public class PropertiesFrameContent : FrameContent
    {
        private object viewModel;
        private string propertiesTitle;

        public PropertiesFrameContent(object viewModel)
        {
            this.viewModel = viewModel;
        }

        public object ViewModel
        {
            get { return this.viewModel; }
            set
            {
                this.viewModel = value;
                // The notification is raised on every set, even for the same value, which is what
                // lets LoadDataContext announce the existing object again.
                this.RaiseViewModelPropertyChanged(() => this.ViewModel);
            }
        }

        public string PropertiesTitle
        {
            get { return this.propertiesTitle; }
            set
            {
                if (this.propertiesTitle != value)
                {
                    this.propertiesTitle = value;
                    this.RaiseViewModelPropertyChanged(() => this.PropertiesTitle);
                }
            }
        }

        #region FrameContent Overrides
        public override void LoadDataContext()
        {
            this.ViewModel = this.viewModel;
            // The held object must implement IViewModel: any other type throws
            // InvalidCastException, and null throws NullReferenceException when Model is read.
            SetFrameContentRoot(((IViewModel)this.viewModel).Model);
            LoadDataContextFinished();
        }

        protected override void OnNotification(NotificationItemBase message)
        {
        }
        #endregion
        
    }
}
