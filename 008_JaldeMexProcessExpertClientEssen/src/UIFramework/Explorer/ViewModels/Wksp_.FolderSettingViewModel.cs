namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings.ViewModels;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using System.ComponentModel;

    /// <summary>
    /// View model for the setting that holds how many folders are shown per row in the explorer.
    /// </summary>
    public class FolderSettingViewModel : SettingViewModel
    {
        private int folderPerRow;

        public FolderSettingViewModel(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        public FolderSettingViewModel(IViewFrame frame)
            : base(frame)
        {
        }

        public int FolderPerRow
        {
            get 
            {
                return this.folderPerRow; 
            }

            set
            {
                // Only a real change is pushed, so echoing the model's own value back does not
                // send a second server update.
                if (this.folderPerRow != value)
                {
                    this.folderPerRow = value;
                    // The new value is sent to the server environment, not only raised locally.
                    this.UpdateProperty(() => this.FolderPerRow, CommandInvokingEnvironments.Server, this.folderPerRow, null);
                }
            }
        }

        /// <summary>
        /// Method to react on the property changed of a view model; this will be called from any view model providing at least one.
        /// property
        /// </summary>
        /// <param name="sender">Sender has to be the property</param>
        /// <param name="e">Name of the property to react on</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's value is copied into the view model here, which goes through the setter;
            // it matches, so no further update is sent.
            if (e.PropertyName == nameof(this.FolderPerRow))
            {
                // A model that is not an IFolderSettings makes this cast throw; only a null model
                // is skipped.
                var model = (IFolderSettings)this.Model;
                if (model != null)
                {
                    this.FolderPerRow = model.FolderPerRow;
                }
            }

            base.OnModelPropertyChanged(sender, e);
        }
    }
}
