/*
 * Keeps an I/O server's properties frame titled after the server's current identifier. The
 * constructor casts the view model, formats the title with the current culture, and subscribes to
 * the model's PropertyChanged event. On each Identifier change the handler rebuilds
 * PropertiesTitle and Title, and CleanUpmanagedResources unsubscribes before the base cleanup.
 */
using System.ComponentModel;
using System.Globalization;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class IoServerPropertiesViewModel : PropertiesFrameContent
    {
        public IoServerPropertiesViewModel(IViewModel viewModel)
            : base(viewModel)
        {
            // The constructor takes any IViewModel, but this cast throws InvalidCastException
            // unless it is an IoServerViewModel.
            this.ioServerViewModel = (IoServerViewModel)viewModel;
            this.PropertiesTitle = string.Format(CultureInfo.CurrentCulture, TextResources.LabelPropertiesWithParam, ((IoServer)viewModel.Model).Identifier);
            ((IoServer)viewModel.Model).PropertyChanged += this.OnIoServerPropertiesChanged;
        }

        void OnIoServerPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property leave both titles as they are.
            if (e.PropertyName == "Identifier")
            {
                this.PropertiesTitle = string.Format(CultureInfo.CurrentCulture, TextResources.LabelPropertiesWithParam, ((IoServer)this.ioServerViewModel.Model).Identifier);
                this.Title = ((IoServer)this.ioServerViewModel.Model).Identifier;
            }
        }

        /// <summary>
        /// Method to clean up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            ((IoServer)this.ioServerViewModel.Model).PropertyChanged -= this.OnIoServerPropertiesChanged;
            // With the handler already removed, identifier changes after cleanup do not touch this
            // instance.
            base.CleanUpmanagedResources();
        }

        private readonly IoServerViewModel ioServerViewModel;
    }
}
