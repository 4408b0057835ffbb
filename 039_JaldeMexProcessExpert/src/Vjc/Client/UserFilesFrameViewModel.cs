using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// The view model class for user file(s).
    /// </summary>
    public class UserFilesFrameViewModel : FileManagementFrameViewModel<IContentViewModel>, IContextualHelpProvider
    {
        #region Fields (2)

        private readonly VjcProject supervisionProject;
        private readonly IViewModel owner;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// initializes a new instance of the <see cref="UserFilesFrameViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="ownerViewModel">The owner view model.</param>
        public UserFilesFrameViewModel(VjcProject model, IViewModel ownerViewModel)
        {
            // This project is what LoadDataContext passes to the factory on every load.
            this.supervisionProject = model;
            this.owner = ownerViewModel;
        }

        #endregion Constructors

        #region Methods (3)

        // Public Methods (3)

        /// <summary>
        /// Loads the data context.
        /// </summary>
        public override void LoadDataContext()
        {
            //// Every time we need to recreate, otherwise it would lead to inconsistent data as service
            //// records are stored in database and used while adding a new content through process control
            //// and since service records will not be present, user files would not get updated.
            FileManagementDialogViewModel = (FileManagementDialogViewModel<IContentViewModel>)ViewModelFactory.CreateViewModel(
                this.supervisionProject, this.Owner, VjcTextResources.AttachUserFiles, new ViewModelExtraConstructionStateInfo { Owner = this.owner });

            // The dialog is replaced on every load, so bound views must be told to pick up the new
            // instance.
            RaiseViewModelPropertyChanged(() => FileManagementDialogViewModel);
        }

        /// <summary>
        /// Determines whether this instance contains the object.
        /// </summary>
        /// <param name="item">Name of the context.</param>
        /// <param name="invokeContext">The invoking context</param>
        /// <returns>
        ///   <c>true</c> if this instance contains the object; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This handles every help request, so any help asked for in this frame resolves to the
            // key below.
            return true;
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoking context.</param>
        /// <returns>Help context for the specified object.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The key is fixed whatever the item is.
            return new HelpContext("PE.SupervisionEntityProperties", false, string.Empty);
        }
        #endregion Methods
    }
}
