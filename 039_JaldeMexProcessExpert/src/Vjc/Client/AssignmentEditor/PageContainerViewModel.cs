using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Feedback;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Vjc.Client.PageEdit;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using VjcTextResources = JaldeMex.ProcessExpert.Vjc.Client.Resources.VjcTextResources;

namespace JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor
{
    public class PageContainerViewModel : AEContainerViewModelBase, IRefinable, ICommandExecution
    {
        private WrapContainerViewModel ContainerRefineViewModel;
        private readonly VjcProject project;
        private readonly Page pageContainer;
        private SupervisionContainersPaneViewModel containersPaneViewModel;
        private static IViewFrame commonFrame;

        public string LastGenerated
        {
            get
            {
                // A default, never-set timestamp is shown as an empty string rather than as a
                // placeholder date.
                if (!DataTimeHelper.IsDefault(pageContainer.LastGenerated))
                {
                    return pageContainer.LastGenerated.ToString(CultureInfo.InvariantCulture);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageContainerViewModel" /> class.
        /// </summary>
        /// <param name="pageContainer">Supervision project page container </param>
        /// <param name="containersPaneViewModel">The containers pane view model.</param>
        /// <param name="view">The view.</param>
        public PageContainerViewModel(Page pageContainer, SupervisionContainersPaneViewModel containersPaneViewModel, IViewFrame view)
            : base(containersPaneViewModel, pageContainer, view)
        {
            this.pageContainer = pageContainer;
            this.containersPaneViewModel = containersPaneViewModel;
            project = (VjcProject)containersPaneViewModel.Project;
            IconResourceKey = "Vjc_Pages";
            IconBrushKey = "BR_SE_Honeysuckle_orange";
            // This subscription keeps the view model reachable from the project until
            // CleanUpmanagedResources removes it.
            project.PropertyChanged += OnProjectPropertiesChanged;
            // The identifier is baked into the path, so the path has to be rebuilt when the
            // project identifier changes. OnProjectPropertiesChanged does that rebuild.
            FullPath = ".\\" + project.Identifier + "\\Containers";
            IsInternalOrderVisible = true;
        }

        /// <summary>
        /// Show properties of selected page container on the host panel pane.
        /// </summary>
        public void ShowContainerProperties()
        {
            var model = (Page)Model;
            IWorkArea workArea = Frame.Owner;
            // The factory builds a new PageContainerViewModel for the properties panel instead of
            // reusing this instance. Each call therefore adds another subscription to
            // project.PropertyChanged.
            var command = new FrameCreationParameters(Frame.System, "Page", "PageContainerProperties", typeof(PagePropertiesViewModel), model.Key, () => new PagePropertiesViewModel(new PageContainerViewModel(pageContainer, containersPaneViewModel, Frame)));
            IViewFrame frameToDisplayProperties = workArea.OpenFrame(command);
            // This locks the page while its properties are viewed. The lock reason shown to others
            // is ContainerPropertiesLock.
            frameToDisplayProperties.LockForViewing(model, ProjectTextResources.ContainerPropertiesLock);

            frameToDisplayProperties.Content.Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitleWithProjectName, model.Identifier, model.ParentProject.Identifier);
            frameToDisplayProperties.TitleToolTip = string.Format(CultureInfo.CurrentCulture, "'{0}.{1}' {2}", model.ParentProject.Identifier, Identifier, "Properties");
            frameToDisplayProperties.IconResourceKey = "EditProperties";
            frameToDisplayProperties.IsClosable = true;
            frameToDisplayProperties.LoadData();
        }

        /// <summary>
        /// Gets a value indicating whether progress state can be visible on project tree view
        /// </summary>
        public override bool IsProgressStateVisible => false;

        /// <summary>
        /// called when the Project has its properties modified. If the Identifier property is modified,
        /// then the FullPath of this container needs to be updated
        /// </summary>
        /// <param name="sender">the Project that sends the notification</param>
        /// <param name="e">parameter specifying the property that was modified</param>
        public void OnProjectPropertiesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Identifier")
            {
                // Only an Identifier change triggers a rebuild of the path. Other project property
                // changes leave the path as it is.
                FullPath = ".\\" + project.Identifier + "\\Containers";
            }
        }

        /// <summary>
        /// Releases managed resources used by this object. They are not released until
        /// the garbage collector runs.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
            project.PropertyChanged -= OnProjectPropertiesChanged;
        }

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool CanDropFacetItems()
        {
            return false;
        }

        /// <summary>
        /// This methods checks the consistency of container
        /// </summary>
        /// <param name="innerCommand">Check consistency command</param>
        /// <returns>Result/Error</returns>
        public Result CheckConsistency(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.CheckInconsistency;
            return Execute(innerCommand);
        }

        /// <summary>
        /// This method is Created to initialize the wrap parameters for page container edition
        /// </summary>
        /// <param name="wrapParameters">Wrap Parameters</param>
        /// <returns>Result/Error</returns>
        public Result InitializeWrap(WrapParameters wrapParameters)
        {
            // we open only one frame at a time
            if (commonFrame != null)
            {
                // Only one page editor frame is open at a time, because the frame is held in a
                // static field shared by every page container. A second request reruns the open
                // command on that frame and brings it forward instead of building a new wrap. The
                // returned empty result skips the rest of the setup.
                commonFrame.DomainObjectService.ExecuteCommand(wrapParameters.OpenCommand).ProceedWith(() => commonFrame.Activate());
                return new Result();
            }

            // Initialize WrapParameters with page's details
            Result result = InitializeWrapParameters(wrapParameters);

            // Defines the help page that should be opened when User click on help button
            wrapParameters.HelpKey = "PE.EditPageVMEditor";

            // On termination of the wrap.
            wrapParameters.OnTerminate = () => { ContainerRefineViewModel.EntityModelPropertyChanged -= UpdateTitleBarText; ContainerRefineViewModel.Dispose(); commonFrame = null; ContainerRefineViewModel = null; };

            // Saveas command will be added
            wrapParameters.SaveAllCommand.AdditionalInfo = VjcTextResources.SaveAll;
            wrapParameters.SaveAllCommand.IconResourceKey = "IxSaveAs";

            wrapParameters.OnSaveSuccess = OnSaveComplete;
            wrapParameters.OnSaveFailure = OnSaveFailure;
            wrapParameters.IsMultiViewFrame = true;
            ContainerRefineViewModel = WrapContainerViewModel.Create<PageEditViewModel>(this, wrapParameters, Frame.Owner);
            if (ContainerRefineViewModel != null)
            {
                // The frame is recorded only when Create returns a view model. If it returns null,
                // the frame stays null and a later call tries again.
                commonFrame = ContainerRefineViewModel.Owner;
            }

            // BeforeTerminate is set after Create, so whatever Create reads from wrapParameters at
            // that point does not include this callback.
            wrapParameters.BeforeTerminate = () => OnBeforeTerminateWrap();

            if (ContainerRefineViewModel != null)
            {
                ContainerRefineViewModel.HideParticipantCloseButton = true;
                ContainerRefineViewModel.EntityModelPropertyChanged += UpdateTitleBarText;
            }

            return result;
        }

        /// <summary>
        /// This method processes feedback from the commandnservice for capturing Check Inconsistent Objects feedback and display it
        /// </summary>
        /// <param name="feedback">Server Feedback</param>
        public override void ProcessCommandFeedback(FeedbackRequest feedback)
        {
            var serverFeedback = feedback as SavePageFeedback;

            if (serverFeedback != null)
            {
                // The server asks either to split the supervision project or to save several
                // pages. Which message is shown depends on IsProjectToBeDivided, and the
                // identifier of the page is formatted into it.
                string messageBoxText = string.Format(serverFeedback.IsProjectToBeDivided ? VjcTextResources.SupervisionProjecttobeSplitOnPageSaveMessage : VjcTextResources.MultiplePageSaveMessage, serverFeedback.Identifier);

                // The feedback can arrive off the UI thread, so the message box and the reply are
                // marshalled to the dispatcher. Invoke blocks the caller until the user answers.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var iconResources = new Path { Data = (Frame.GetNamedResource(IconResourceKey) as Geometry) };
                    var userResponse = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(commonFrame, messageBoxText, VjcTextResources.SavePageTitle, iconResources, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                    // Yes confirms and Cancel cancels. No leaves both flags false. RequestGuid
                    // ties this reply back to the server's request.
                    var returnFeedback = new SavePageFeedbackReply { IsConfirmed = (MessageBoxResult.Yes == userResponse), IsCanceled = (MessageBoxResult.Cancel == userResponse), RequestGuid = serverFeedback.RequestGuid };
                    // This assumes the editor frame is still open, because commonFrame is
                    // dereferenced here to post the reply.
                    commonFrame.Activate();
                    commonFrame.DomainObjectService.PostFeedback(returnFeedback);
                }));
            }

            // The base handler still runs for every feedback type, including the save feedback
            // that was handled above.
            base.ProcessCommandFeedback(feedback);
        }

        /// <summary>
        /// Method which gives OnSave success operation for refinement wrap
        ///  </summary>
        /// <param name="result">Result</param>
        private void OnSaveComplete(Result result)
        {
            if (result is GenerationResult)
            {
                var innerResult = ((GenerationResult)result).ValidationResults;
                // A successful save is reported only when validation produced results. Any failed
                // generation is always reported.
                if (!result.IsSuccess || innerResult.Count > 0)
                {
                    ActionName = VjcTextResources.SaveRefinement;
                    OnInnerCommandCompleted(result);
                }
            }
        }

        /// <summary>
        /// Method which gives OnSave failure for refinement wrap
        /// </summary>
        /// <param name="result">Result</param>
        private void OnSaveFailure(Result result)
        {
            // Only a failed GenerationResult is reported here. Other failing result types are
            // ignored by this handler.
            if (result is GenerationResult && !((GenerationResult)result).IsSuccess)
            {
                ActionName = VjcTextResources.SaveRefinement;
                OnInnerCommandCompleted(result);
            }
        }

        /// <summary>
        /// Update refinement title
        /// </summary>
        protected void UpdateTitleBarText()
        {
            if (ContainerRefineViewModel != null && (pageContainer != null))
            {
                // Example title shape: "Sys1 : Project 'P1.Page3' Edit page". Here Sys1 is the
                // entity identifier, P1 is the project and Page3 is the page.
                ContainerRefineViewModel.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}.{3}' {4}", ContainerRefineViewModel.EntityIdentifier, ProjectTextResources.Project, project.Identifier, pageContainer.Identifier, VjcTextResources.EditPage);
            }
        }

        /// <summary>
        /// Initialize the wrap parameter for page container refinement
        /// </summary>
        /// <param name="wrapParameters">Wrap Parameters</param>
        /// <returns>Result/Error</returns>
        protected Result InitializeWrapParameters(WrapParameters wrapParameters)
        {
            Page pageModel = (Page)Model;
            string entityName = VjcTextResources.EditPage + " " + VjcTextResources.Page;
            string description = string.Format(CultureInfo.InvariantCulture, TextResources.SaveRefinementOf, pageModel.Identifier);

            wrapParameters.EntityModel = CommonHelper.FindSystem(Frame);
            wrapParameters.Model = pageModel;
            wrapParameters.Identifier = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' : {3}", ((PeSystem)EntityModel).Identifier, ProjectTextResources.Project, project.Identifier, "Containers" + TextResources.PathSeparator + entityName);
            wrapParameters.Title = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.PropertiesTitleWithProjectName, entityName, project.Identifier);
            wrapParameters.Description = ProjectTextResources.Refine;
            wrapParameters.IconResourceKey = IconResourceKey;
            wrapParameters.FrameInternalName = "RefinmentWorkArea";
            wrapParameters.QuestionMessageSaveOnClose = "QuestionNotRequired";
            wrapParameters.IsClosable = true;
            wrapParameters.AcquireModelFrameLock = new AcquireRefinementFrameLock()
            {
                Target = pageModel,
                Purpose = ProjectTextResources.Refine
            };

            return new Result();
        }

        protected override string UpdateProgressStatusTooltip() => null;
    
        /// <summary>
        /// Before the page editor's wrap terminates, the container no longer counts a wrap editor as opening.
        /// </summary>
        private void OnBeforeTerminateWrap()
        {
            IsWrapEditorOpenInProgress = false;
        }
    }
}
