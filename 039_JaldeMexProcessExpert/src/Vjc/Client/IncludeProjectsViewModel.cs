/*
 * Shows a project's include projects as one list of view models built from its local and global
 * include collections, and registers Add and Remove commands on it. Add picks a backup file and
 * checks its name against the list. It then asks the server for the global include projects. A
 * matching global entry is offered for linking; otherwise the file is uploaded to server temp
 * storage and added as a local include. The owner's IsBusy flag is raised during this work and
 * cleared on cancel, failure or command completion, which Finalize arranges for add commands.
 */
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.FileManagement.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Commands;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;


namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// The Include Projects model.
    /// </summary>
    public class IncludeProjectsViewModel :
        FileManagementDialogViewModel<IContentViewModel>
    {
        #region Properties

        /// <summary>
        /// Project.
        /// </summary>
        public VjcProject Project
        {
            get { return (VjcProject)Model; }
        }

        public VjcProjectViewModel VjcProjectViewModel { get; set; }

        #endregion

        /// <summary>
        /// Lists the project's local and global includes, with the add and remove commands.
        /// </summary>
        public IncludeProjectsViewModel(VjcProject project, IViewFrame frame, object owner)
            : base(project, frame)
        {
            // `as` yields null when the owner is not a VjcProjectViewModel, and the add and remove
            // paths then write IsBusy through this property, so the owner is expected to be that
            // type.
            this.VjcProjectViewModel = owner as VjcProjectViewModel;
            // The notification delegate runs each change notification at once on the calling
            // thread.
            var contentFiles = new ObservableTransformedCollection<IContentViewModel>(notify => notify());
            // Each entity of both include collections is wrapped by CreateContentViewModel, so
            // ContentFiles mixes local and global entries that SelectedItem and the name check in
            // Add work on.
            contentFiles.AddSource(project.LocalIncludes, this.CreateContentViewModel);
            contentFiles.AddSource(project.GlobalIncludes, this.CreateContentViewModel);
            this.ContentFiles = contentFiles;
            this.FileManagementRelayCommands.Add(new ClientRelayCommand(this.Add, null));
            this.FileManagementRelayCommands.Add(new ClientRelayCommand(this.Remove, null));
        }

        private void Add()
        {
            //lock the file in READ mode first.
            Frame.LockForViewing(this.Project, VjcTextResources.IncludeProjects);

            var file = new OpenFileDialog
            {
                Filter = "Supervision Backup Files - CTZ|*.ctz|Zip Files|*.zip"
            };

            if (file.ShowDialog() == true)
            {
                // SafeFileName is only the file name, used for the identifier, while FileName
                // keeps the full path for the upload; for "C:\x\Plant.ctz" the identifier becomes
                // "Plant".
                var citectFileName = file.SafeFileName;
                var citectFileNameWithoutExtn = Path.GetFileNameWithoutExtension(citectFileName);
                // A global include with the same name cannot be overwritten.
                var existingProject = ContentFiles.FirstOrDefault(contentFile =>
                    contentFile.ContentName.Equals(citectFileNameWithoutExtn, StringComparison.OrdinalIgnoreCase));

                if (existingProject != null)
                {
                    // A local include with the same name can be replaced, but only after the user
                    // confirms; No is the default button and leaves the project unchanged.
                    if (!existingProject.IsContentGlobal)
                    {
                        if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, string.Format(CultureInfo.CurrentCulture, VjcTextResources.OverwriteMessage,
                                citectFileNameWithoutExtn, VjcTextResources.IncludeProjects),
                            string.Format(CultureInfo.CurrentCulture, TextResources.DetailInformation,
                                Project.Identifier, VjcTextResources.IncludeProjects), "Project", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) ==
                                MessageBoxResult.No)
                        {
                            return;
                        }
                    }
                    else
                    {
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, string.Format(CultureInfo.CurrentCulture, VjcTextResources.OverwriteNotPossibleMessage,
                            citectFileNameWithoutExtn), Project.Identifier, "Project", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
                        return;
                    }
                }

                // Reached for a new name or a confirmed overwrite; the name without extension
                // becomes the include identifier.
                AddIncludeProjects(citectFileNameWithoutExtn, file.FileName);

            }
        }

        private void AddIncludeProjects(string citectFileName, string filePath)
        {
            // Raised before the asynchronous query, so every later path must clear it: a cancel in
            // AddGlobalInclude, a failed upload in OnFileUploaded, or command completion through
            // Finalize.
            VjcProjectViewModel.IsBusy = true;
            Frame.DomainObjectService.ExecuteQuery(new GetIncludeProjects())
                .ProceedWith(result =>
                {
                    // Every returned item is cast to GlobalProjectContent, so the query must
                    // return only that type or Cast throws; the name match ignores case, so
                    // "plant" finds "Plant".
                    var globalInclude = ((ResultObject<IEnumerable<Content>>)result).Result
                                            .Cast<GlobalProjectContent>()
                                            .FirstOrDefault(inc => inc.Identifier.Equals(citectFileName, StringComparison.OrdinalIgnoreCase));
                    // When the server already has a global include of that name, the chosen file
                    // is not uploaded and the user is offered the existing global one instead.
                    if (globalInclude != null)
                    {
                        AddGlobalInclude(globalInclude);
                    }
                    else
                    {
                        AddLocalInclude(citectFileName, filePath);
                    }
                });
        }

        private void AddGlobalInclude(GlobalProjectContent existingGlobal)
        {
            var yesNoMessage = string.Format(CultureInfo.CurrentCulture, VjcTextResources.AlreadyGlobal, existingGlobal.Identifier);
            // OK links the existing global include; Cancel is the default and clears the busy flag
            // below.
            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, yesNoMessage, Project.Identifier, "Project", MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel) == MessageBoxResult.OK)
            {
                var transformWrapper = new AddGlobalInclude()
                {
                    Target = this.Project,
                    GlobalInclude = existingGlobal
                };

                var commands = Frame.DomainObjectService.ExecuteCommand(transformWrapper);
                Finalize(commands);
                // Returns without clearing IsBusy, because Finalize clears it when the command
                // completes.
                return;
            }
            VjcProjectViewModel.IsBusy = false;
        }

        private void AddLocalInclude(string citectFileName, string filePath)
        {
            // The upload is stored with a ".ctz" extension whichever filter the user picked.
            var uploadFileWorker = FilesHelper.PutFileOnServerTemp(filePath, ".ctz");
            uploadFileWorker.RunWorkerAsync();

            uploadFileWorker.RunWorkerCompleted += (sender, args) => OnFileUploaded(citectFileName, args);
        }

        private void OnFileUploaded(string citectFileName, RunWorkerCompletedEventArgs args)
        {
            // A cancelled or failed upload only clears the busy flag; no command is sent and no
            // message is shown.
            if (args.Cancelled || args.Error != null)
            {
                VjcProjectViewModel.IsBusy = false;
                return;
            }

            // The worker's result is taken as the server-side temporary path of the uploaded file,
            // which the add command reads.
            var addWrapper = new AddIncludedProject()
            {
                Target = this.Project,
                Filepath = args.Result.ToString(),
                Identifier = citectFileName
            };

            var commands = Frame.DomainObjectService.ExecuteCommand(addWrapper);
            Finalize(commands);
        }

        private void Finalize(ClientEssentials.UIFramework.ServiceInvocation command)
        {
            // A fault is shown to the user, titled with the project identifier followed by the
            // add-include text.
            command.HandleFaults((result) =>
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, result.Fault.Message, Project.Identifier + VjcTextResources.AddIncludeProject,
                "Project", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK));
            // Runs when the command completes, after a fault as well, so the busy flag does not
            // stay set.
            command.OnInvocationCompleted(() => VjcProjectViewModel.IsBusy = false);
        }

        private void Remove()
        {
            //lock the file in READ mode first.
            Frame.LockForViewing(this.Project, VjcTextResources.IncludeProjects);
            // The view lock above is taken even when nothing is selected.
            if (SelectedItem == null)
            {
                return;
            }

            // Cannot remove a sub project include from Sub Project's LocalContentViewModel
            LocalContentViewModel selectedItem = SelectedItem as LocalContentViewModel;
            // Only local entries are checked; an include that a sub project brought in must be
            // removed from that sub project, so it is refused here.
            if (selectedItem != null)
            {
                if (selectedItem.Model is LocalProjectContent)
                {
                    if ((selectedItem.Model as LocalProjectContent).IsSubProjectInclude)
                    {
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame,
                            string.Format(VjcTextResources.SubIncludeProjectRemovalError,
                                (selectedItem.Model as LocalProjectContent).Identifier), Project.Identifier,
                            "Project", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                        return;
                    }
                }
            }

            // The selected item's content name is the identifier the remove command uses.
            var selectedItemContentName = ((IContentViewModel)SelectedItem).ContentName;


            // Set before the confirmation dialog, so the No branch has to clear it again.
            VjcProjectViewModel.IsBusy = true;
            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, string.Format(CultureInfo.CurrentCulture,
                VjcTextResources.RemoveIncludeProjectWarningMessage, selectedItemContentName, Environment.NewLine), Project.Identifier, "Project", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No)
                == MessageBoxResult.No)
            {
                VjcProjectViewModel.IsBusy = false;
                return;
            }

            var commandInfoWrapper = new RemoveIncludeProject()
            {
                Identifier = selectedItemContentName,
                Target = this.Project
            };
            // Unlike the add paths, this does not go through Finalize, so faults are not shown
            // here; only the busy flag is cleared on completion.
            Frame.DomainObjectService.ExecuteCommand(commandInfoWrapper).OnInvocationCompleted(() => VjcProjectViewModel.IsBusy = false);

        }

        /// <summary>
        /// The frame's view model factory picks the view model type for each entity; no parent is
        /// passed.
        /// </summary>
        private IContentViewModel CreateContentViewModel(Data.Entity entity)
        {
            return Frame.ViewModelFactory.CreateViewModel<IContentViewModel, Data.Entity>(entity, Frame, null);
        }
    }
}
