using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Feedback;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Vjc.Client.PageEdit;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using ProjectModel = JaldeMex.ProcessExpert.Project.Project;
using VjcTextResources = JaldeMex.ProcessExpert.Vjc.Client.Resources.VjcTextResources;

namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    /// <summary>
    /// ProjectContainerViewModel class(created):
    /// </summary>
    public class ProjectContainerViewModel : AEContainerViewModelBase, IExcludeItemFromGridMultiSelection, IRefinable, ICommandExecution
    {
        /// <summary>
        /// Members to manage Refinement title
        /// </summary>
        private WrapParameters wrapInfo;
        private WrapContainerViewModel refineViewModel;
        private SupervisionContainersPaneViewModel supervisionContainersPaneViewModel;
        private readonly VjcProject project;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectContainerViewModel" /> class.
        /// </summary>
        /// <param name="supervisionProject">Supervision project</param>
        /// <param name="parent">Containers pane view model</param>
        /// <param name="viewFrame">View</param>
        public ProjectContainerViewModel(VjcProject supervisionProject, SupervisionContainersPaneViewModel parent, IViewFrame viewFrame) : base(parent, supervisionProject, viewFrame)
        {
            this.supervisionContainersPaneViewModel = parent;
            project = supervisionProject;
            IconResourceKey = "Project";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            FullPath = @".\";
            IsInternalOrderVisible = false;
            IsToggleRequired = false;
        }

        /// <summary>
        /// It determines whether the model can be deleted  
        /// </summary>
        /// <returns>It returns not allowed to delete this model.</returns>
        public override DeleteConfirmationData CanDelete()
        {
            // The project root is always shown in delete confirmations but can never be deleted.
            return new DeleteConfirmationData()
            {
                IsVisible = true,
                CanDelete = false
            };
        }
        
        /// <summary>
        /// Method will be executed for create tag container command
        /// </summary>
        /// <param name="innerCommand">Create tag container command</param>
        /// <book mark="CreateContainer">CreateContainer</book>
        public virtual Result CreateContainer(UserCommand innerCommand)
        {
            ActionName = VjcTextResources.ActionCreateTagContainer;
            return Execute(innerCommand);
        }

        /// <summary>
        /// Gets a value indicating whether progress state can be visible on project tree view
        /// </summary>
        public override bool IsProgressStateVisible => false;

        /// <summary>
        /// Method will be executed to create container for page
        /// </summary>
        /// <param name="innerCommand">Create page container command</param>
        /// <book mark="CreatePage">CreatePage</book>
        public virtual Result CreatePage(UserCommand innerCommand)
        {
            // The flag is set on the pane before the command runs, so the pane can tell that the
            // incoming creation came from this command.
            supervisionContainersPaneViewModel.IsCreatePageCommandActivated = true;
            ActionName = VjcTextResources.ActionCreatePage;
            return Execute(innerCommand);
        }

        /// <summary>
        /// This methods checks the consistency of Node
        /// </summary>
        /// <param name="innerCommand">Check consistency command</param>
        /// <book mark="CheckConsistency">CheckConsistency</book>
        public Result CheckConsistency(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.CheckInconsistency;
            return Execute(innerCommand);
        }

        /// <summary>
        /// Initialized the wrapparameters for refinement form for project container
        /// </summary>
        /// <param name="wrapParameters">wrapParameters</param>
        public Result InitializeWrap(WrapParameters wrapParameters)
        {
            // The separate Save button is hidden. Saving happens through the Yes, No or Cancel
            // prompt when the editor is closed.
            wrapParameters.SaveCommand.IsVisible = false;
            wrapParameters.OnCloseButtons = MessageBoxButton.YesNoCancel;

            var questionMessageToBeAskedOnClose = new StringBuilder();
            questionMessageToBeAskedOnClose.AppendLine(VjcTextResources.RefineCloseWarning);
            questionMessageToBeAskedOnClose.AppendLine();

            questionMessageToBeAskedOnClose.AppendLine(VjcTextResources.RefineConfirmationWarning);
            // A bare "\n" follows the warning, so the action lines are separated from it by an
            // extra line break.
            questionMessageToBeAskedOnClose.Append("\n");
            questionMessageToBeAskedOnClose.AppendLine(VjcTextResources.RefineConfirmationActionYes);
            questionMessageToBeAskedOnClose.AppendLine();

            questionMessageToBeAskedOnClose.AppendLine(VjcTextResources.RefineConfirmationActionNo);
            questionMessageToBeAskedOnClose.AppendLine();

            questionMessageToBeAskedOnClose.AppendLine(VjcTextResources.RefineConfirmationActionCancel);
            questionMessageToBeAskedOnClose.AppendLine();

            wrapParameters.OnSaveFailure = OnSaveCompletion;
            wrapParameters.QuestionMessageToBeAskedOnClose = questionMessageToBeAskedOnClose.ToString();
            InitializeWrapParameters(wrapParameters);
            // The parameters are kept so that a later save failure can change how the wrap closes.
            wrapInfo = wrapParameters;
            return new Result();
        }

        /// <summary>
        /// Initialize the wrap parameter for project containers
        /// </summary>
        /// <param name="wrapParameters">Wrap Parameters</param>
        private void InitializeWrapParameters(WrapParameters wrapParameters)
        {
            string identifier = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Identifier, ProjectTextResources.Refine);
            string description = string.Format(CultureInfo.InvariantCulture, TextResources.SaveRefinementOf, Identifier);

            wrapParameters.EntityModel = CommonHelper.FindSystem(Frame);
            wrapParameters.Model = Model as ProjectModel;
            wrapParameters.IconResourceKey = IconResourceKey;
            wrapParameters.Title = Identifier;
            wrapParameters.Identifier = identifier;
            wrapParameters.FrameInternalName = "RefinmentWorkArea";
            wrapParameters.QuestionMessageSaveOnClose = description;
            // The title handler is unhooked before dispose, and the field is cleared so
            // UpdateWrapContainerTitle returns early afterwards.
            wrapParameters.OnTerminate = () => { refineViewModel.EntityModelPropertyChanged -= UpdateWrapContainerTitle; refineViewModel.Dispose(); refineViewModel = null; };
            wrapParameters.IsClosable = true;
            wrapParameters.AcquireModelFrameLock = new AcquireRefinementFrameLock()
            {
                Target = Model,
                Purpose = TextResources.LockFrame
            };
            // Create runs inside parameter setup, after OnSaveFailure and the close question are
            // already set by InitializeWrap.
            refineViewModel = WrapContainerViewModel.Create<ProjectContainerEditViewModel>(this, wrapParameters, Frame.Owner);
            if (refineViewModel != null)
            {
                refineViewModel.EntityModelPropertyChanged += UpdateWrapContainerTitle;
            }
        }

        /// <summary>
        /// Update the Refinement wrap container title
        /// </summary>
        protected virtual void UpdateWrapContainerTitle()
        {
            if (refineViewModel == null)
            {
                return;
            }

            refineViewModel.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' {3}", refineViewModel.EntityIdentifier, ProjectTextResources.Project, ((ProjectModel)Model).Identifier, ProjectTextResources.RefineOfflineText);
        }

        /// <summary>
        /// On save completion of project container refinement
        /// </summary>
        /// <param name="result">Result</param>
        private void OnSaveCompletion(Result result)
        {
            // Only save-refine faults show an error and change close behaviour. Other failures are
            // left to the wrap.
            if (result.Fault is SaveRefineFault)
            {
                string caption = string.Format(CultureInfo.InvariantCulture, TextResources.SaveRefinementOf, ((VjcProject)Model).Identifier);

                // This blocks until the user dismisses the detailed error on the UI thread.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(
                delegate
                {
                    ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(Frame, VjcTextResources.ErrorOnSaveRefinement, result.Fault.Message, caption, wrapInfo.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None, true);
                }));
                // The close command is dropped and the wrap is marked to terminate, so after this
                // error the editor ends instead of offering another close prompt.
                wrapInfo.CloseCommand = null;
                wrapInfo.IsTerminateAfterFailure = true;
            }
        }

        /// <summary>
        /// This method update the progress status tool tip.
        /// </summary>
        protected override string UpdateProgressStatusTooltip() => null;
    }
}
