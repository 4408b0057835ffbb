/*
 * Lets the user attach files to a VjcProject and remove them, showing the project's UserFiles as
 * content view models. Add picks a file in a dialog, asks before replacing a file of the same
 * name, uploads it through a background worker and then runs an AddUserFiles command with the
 * uploaded path. Remove runs RemoveUserFile for the selected item. Both set IsBusy on the owning
 * VjcProjectViewModel while work is pending, and clear it when the command's invocation completes.
 */
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Class for selection of user file(s)
    /// </summary>
    public class UserFilesViewModel : FileManagementDialogViewModel<IContentViewModel>
    {
        #region Properties

        /// <summary>
        /// Gets the project.
        /// </summary>
        /// <value>The project.</value>
        public VjcProject Project
        {
            get
            {
                // The cast throws if the base class holds a model that is not a VjcProject; the
                // constructor passes its VjcProject as the model.
                return (VjcProject)this.Model;
            }
        }

        /// <summary>
        /// Gets the supervision project view model.
        /// </summary>
        /// <value>The project.</value>
        public VjcProjectViewModel VjcProjectViewModel { get; set; }

        #endregion Properties

        /// <summary>
        /// Lists the project's user files, with the add and remove commands.
        /// </summary>
        public UserFilesViewModel(VjcProject project, IViewFrame frame, object owner)
            : base(project, frame)
        {
            // This is null when the owner is any other type, but the upload and Remove both set
            // IsBusy through it, so they need a VjcProjectViewModel owner.
            this.VjcProjectViewModel = owner as VjcProjectViewModel;
            var contentFiles = new ObservableTransformedCollection<IContentViewModel>(notify => notify());
            // Each entity in project.UserFiles is turned into a content view model by
            // CreateFileViewerPage. Their ContentName is what Add checks for duplicates and what
            // Remove sends as the identifier.
            contentFiles.AddSource(project.UserFiles, this.CreateFileViewerPage);
            this.ContentFiles = contentFiles;
            this.FileManagementRelayCommands.Add(new ClientRelayCommand(this.Add, null));
            this.FileManagementRelayCommands.Add(new ClientRelayCommand(this.Remove, null));
        }

        #region Methods

        /// <summary>
        /// Adds this instance.
        /// </summary>
        void Add()
        {
            // The lock is taken first, so it is taken even when the dialog is cancelled or the
            // overwrite is declined.
            Frame.LockForViewing(this.Project, VjcTextResources.AttachUserFiles);

            var openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // SafeFileName is the bare name and FileName is the full path: for
                // C:\Work\Report.ci they are Report.ci and C:\Work\Report.ci. Only the bare name
                // becomes the identifier.
                string citectFileName = openFileDialog.SafeFileName;

                // Contains uses default string equality, which is ordinal and case-sensitive, so
                // Report.ci and report.ci count as different files.
                if (
                    this.ContentFiles.Select(viewModel => viewModel.ContentName).Contains(citectFileName))
                {
                    // No is the default result. Answering No returns before anything is uploaded;
                    // Yes goes on to upload and add the file under the same name.
                    if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                        Frame,
                        string.Format(CultureInfo.CurrentCulture, VjcTextResources.OverwriteMessage, citectFileName, VjcTextResources.UserFile),
                        string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation, this.Project.Identifier, VjcTextResources.AttachUserFiles),
                        "Project",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question,
                        MessageBoxResult.No) == MessageBoxResult.No)
                    {
                        return;
                    }
                }
                this.AddAttachedUserFiles(citectFileName, openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Adds the attached user files.
        /// </summary>
        /// <param name="citectFileName">Name of the citect file.</param>
        /// <param name="filePath">The file path.</param>
        private void AddAttachedUserFiles(string citectFileName, string filePath)
        {
            // Set before the upload starts, and cleared only in the completion handler below.
            this.VjcProjectViewModel.IsBusy = true;

            // Only the extension is passed with the path, e.g. .ci for Report.ci. The worker's
            // Result, turned into a string, later becomes the command's Filepath.
            var backgroundWorker = FilesHelper.PutFileOnServerTemp(filePath, System.IO.Path.GetExtension(filePath));

            backgroundWorker.RunWorkerAsync();

            // IsBusy is cleared when the command completes, or at once when the upload fails,
            // is cancelled or gives no result.
            backgroundWorker.RunWorkerCompleted += (sender, args) =>
            {
                if (args.Error != null || args.Cancelled || args.Result == null)
                {
                    this.VjcProjectViewModel.IsBusy = false;
                    return;
                }

                // Identifier is the bare name from the dialog, the same key Remove later sends.
                var command = new AddUserFiles
                {
                    Target = this.Project,
                    Filepath = args.Result.ToString(),
                    Identifier = citectFileName
                };

                // IsBusy stays set until the command's invocation completes, not just until the
                // command is sent.
                Frame.DomainObjectService.ExecuteCommand(command).OnInvocationCompleted(() =>
                {
                    this.VjcProjectViewModel.IsBusy = false;
                });
            };
        }        

        /// <summary>
        /// Remove attached user file
        /// </summary>
        void Remove()
        {
            // The lock is taken before the selection check, so it is taken even when nothing is
            // selected.
            this.Frame.LockForViewing(this.Project, VjcTextResources.AttachUserFiles);

            if (this.SelectedItem == null)
            {
                // Returns before IsBusy is set, so no busy state is left behind.
                return;
            }

            this.VjcProjectViewModel.IsBusy = true;

            // The selected item's ContentName identifies the file, matching the Identifier that
            // Add gave it.
            var cmd = new RemoveUserFile
            {
                Identifier = ((IContentViewModel)this.SelectedItem).ContentName,
                Target = this.Project
            };

            Frame.DomainObjectService.ExecuteCommand(cmd).OnInvocationCompleted(() => { this.VjcProjectViewModel.IsBusy = false; });
        }

        /// <summary>
        /// Create File viewer page for given user file
        /// </summary>
        /// <param name="entity">File entity</param>
        /// <returns>File viewer page for given user file</returns>
        private IContentViewModel CreateFileViewerPage(Entity entity)
        {
            // Built through the frame's factory with a null UI context and null construction state
            // info.
            return this.Frame.ViewModelFactory.CreateViewModel<IContentViewModel, Entity>(entity, this.Frame, null, null);
        }

        #endregion Methods
    }
}
