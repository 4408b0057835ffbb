/*
 * Regenerates the selected project items after a Yes/No confirmation by passing a project
 * Regenerate command, created in Initialize, to IReGeneratable.Regenerate. The prompt text depends
 * on whether the primary target auto-assigns facets. The title includes the item identifier only
 * for a single selection.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using System.Windows;
    using System.Globalization;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

    using Interfaces;
    using ProjectWorkArea.Resources;
    using Project.Queries;
    using Project;

    public class Regenerate : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        #region public methods
        public override Result Execute()
        {
            var viewModel = (IViewModel)Target;
            // The model is resolved even for a multi-selection, though its Identifier is read only
            // when one target is selected.
            ProjectItem projectModel = GetProjectModel(viewModel);

            string message;
            // Only the primary Target's AutoAssignFacets flag chooses the message, even when
            // several targets are selected.
            if (((IReGeneratable)Target).AutoAssignFacets)
            {
                message = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.AutoAssignRegenerateMessage);
            }
            else
            {
                message = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.RegenerateMessage);
            }
            // For one item "P1" the title reads "P1: Regenerate"; several targets get the plain
            // Regenerate text.
            string title = this.AllTargets.Count > 1 ? ProjectTextResources.Regenerate :
                string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", projectModel.Identifier, ProjectTextResources.Regenerate);
            // The dialog defaults to No; any answer other than Yes skips regeneration and still
            // returns success.
            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame,
                                                                        message,
                                                                        title,
                                                                        ((InteractiveViewModelBase)viewModel).IconResourceKey,
                                                                        MessageBoxButton.YesNo,
                                                                        MessageBoxImage.Question,
                                                                        MessageBoxResult.No) == MessageBoxResult.Yes)
            {
                return ((IReGeneratable)Target).Regenerate(InnerCommand);
            }
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Casts the view model's model to ProjectItem, so a non-null model of another type throws;
        /// derived commands can override how the model is found.
        /// </summary>
        public virtual ProjectItem GetProjectModel(IViewModel target)
        {
            return (ProjectItem)target.Model;
        }
        
        public override bool CanExecute()
        {
            // Needs Initialize to have set InnerCommand first.
            return this.InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            DisplayName = ProjectTextResources.Regenerate;

            var target = (IViewModel)Target;
            InnerCommand = new JaldeMex.ProcessExpert.Project.Commands.Regenerate { Target = target.Model };
        }
        #endregion public methods

        #region public properties

        public UserCommand InnerCommand { get; set; }

        #endregion public properties
    }
}
