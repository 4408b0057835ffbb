/*
 * Opens a properties frame for the container shown by an explorer view model. CanExecute defers to
 * the view model's CanShowProperty, and Initialize and ValidateVisibility copy that answer into
 * IsEnabled and IsVisible. Execute builds frame creation parameters that carry the container's
 * key, then asks the frame owner to open the frame and load its data.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.ProjectWorkArea.Model;
using DataEntity = JaldeMex.ProcessExpert.Data.Entity;
using Project = JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    /// <summary>
    /// The command to open the container properties.            
    /// </summary>
    public class OpenContainerProperties : OpenWorkFrame
    {
        #region Public methods

        /// <summary>
        /// Determines whether this command can be executed or not.
        /// </summary>
        /// <returns> Returns true if the command can be executed otherwise false.</returns>
        public override bool CanExecute()
        {
            // Target must derive from ExplorerContainerViewModelBase; any other type makes the
            // cast throw.
            var containerViewModel = ((ExplorerContainerViewModelBase)Target);
            return containerViewModel.CanShowProperty();
        }

        public override Result Execute()
        {
            ExplorerContainerViewModelBase containerViewModel = (ExplorerContainerViewModelBase)Target;
            // The view model's model must be a Project.Container; its Key goes into the frame
            // parameters.
            Project.Container container = (Project.Container)containerViewModel.Model;
            // The view model is passed as a delegate, so it is built only when that delegate is
            // invoked. It is made by the parent view model's frame factory with a grid context
            // whose UIContext is "ContainerProperties".
            FrameCreationParameters frameParameters = new FrameCreationParameters(containerViewModel.Frame.System,
                                                                                            "Project",
                                                                                            "ContainerProperties",
                                                                                            typeof(ContainerPropertiesViewModel),
                                                                                            container.Key,
                                                                                            () => (FrameContent)containerViewModel.ParentViewModel.Frame.ViewModelFactory.CreateViewModel(container,
                                                                                            containerViewModel.Frame, new ContainerGridContext
                                                                                            {
                                                                                                UIContext = "ContainerProperties"
                                                                                            }, new ViewModelExtraConstructionStateInfo()));
            // LoadData is called on the frame that OpenFrame returns, and success is reported
            // after that call.
            containerViewModel.Frame.Owner.OpenFrame(frameParameters).LoadData();
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Initial the parameters of this command object.
        /// </summary>
        public override void Initialize()
        {
            // IsEnabled is taken from CanShowProperty once, at initialization.
            this.IsEnabled = CanExecute();
            DisplayName = TextResources.ActionProperties;
            AdditionalInfo = TextResources.ActionProperties;
        }

        /// <summary>
        /// Validates the visibility of the properties grid item context menu.
        /// </summary>
        public override void ValidateVisibility()
        {
            // Hides the menu entry instead of only disabling it when the container cannot show
            // properties.
            this.IsVisible = this.CanExecute();
        }
        #endregion Public methods
    }
}
