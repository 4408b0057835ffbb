/*
 * Runs generation for one or more selected explorer items by passing a wrapped project command,
 * held in InnerCommand, to the target's Generate method. Initialize creates InnerCommand and
 * CanExecute reads it, so Initialize must run first. When auto-assignment applies, Execute marks
 * the target busy and asks the domain service whether auto-assignment is possible. It may then ask
 * the user to confirm, sets the flag on the inner command, and calls Generate from the query's
 * continuation. Otherwise it calls Generate directly and returns that result.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using System.Windows;


    using Interfaces;

    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    using ProjectWorkArea.Resources;

    using Project;
    using Resources;

    [SuppressMessage("Microsoft.Naming",
                    "CA1724:TypeNamesShouldNotMatchNamespaces",
                    Justification = "To reduce the conflicts between namespace and type Generate.")]
    public class Generate : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        #region public methods

        public override FoundationEssentials.DataContracts.Result Execute()
        {

            Result result = new Result { IsSuccess = true };
            bool generateInvoked;
            IBusyIndicator busyObj;

            bool isAutoAssign = false;

            // With several targets, auto-assignment applies if any one of them has
            // AutoAssignFacets set; with a single target, only its own flag counts.
            if (AllTargets.Count > 1)
            {
                isAutoAssign = AllTargets.Any(target => ((IGeneratable)target).AutoAssignFacets);
            }
            else
            {
                isAutoAssign = ((IGeneratable)Target).AutoAssignFacets;
            }

            if (isAutoAssign)
            {
                // Target must be an IViewModel here; the busy flag is set only when it also
                // implements IBusyIndicator.
                var target = Target as IViewModel;
                busyObj = target as IBusyIndicator;
                if (busyObj != null) busyObj.IsBusy = true;

                QueryInvocation query = null;
                // For a multi-selection the confirmation query asks about the parent project of
                // the primary target's container, so that target's model must be a
                // Project.Container; a single target is queried about its own model.
                if (AllTargets.Count > 1)
                {
                    query = target.Frame.DomainObjectService.ExecuteQuery(
                        new JaldeMex.ProcessExpert.Project.Queries.GetAutoAssignmentconfirmation { Target = ((JaldeMex.ProcessExpert.Project.Container)target.Model).ParentProject });
                }
                else
                {
                    query = target.Frame.DomainObjectService.ExecuteQuery(
                        new JaldeMex.ProcessExpert.Project.Queries.GetAutoAssignmentconfirmation { Target = target.Model });
                }
                // The continuation sets this only when Generate is about to be called; the
                // completion handler reads it to decide whether to clear the busy flag.
                generateInvoked = false;
                query.ProceedWith(res =>
                    {
                        // A successful query means the user is asked first; a failed query skips
                        // the prompt and generates with IsAutoAssignment set to false.
                        if (res.IsSuccess)
                        {
                            var viewModel = (IViewModel)Target;
                            string message = string.Format(CultureInfo.CurrentCulture, ProjectTextResources.GenerationConfirmationMessage);
                            // With several targets the title is the plain Generate text; with one
                            // target it gets the identifier as a prefix, so an item "C1" gives
                            // "C1: Generate".
                            string title = this.AllTargets.Count > 1 ? ProjectTextResources.Generate : 
                                string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", GetIdentifer(), ProjectTextResources.Generate);
                            // The dialog defaults to No, and answering No returns before
                            // generateInvoked is set, so nothing is generated and the completion
                            // handler clears the busy flag.
                            if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame,
                                                                                       message,
                                                                                       title,
                                                                                       ((InteractiveViewModelBase)viewModel).IconResourceKey,
                                                                                       MessageBoxButton.YesNo,
                                                                                       MessageBoxImage.Question,
                                                                                       MessageBoxResult.No) == MessageBoxResult.No)
                            {
                                return;
                            }
                        }

                        generateInvoked = true;
                        // Only these three inner command types receive the flag; any other
                        // UserCommand in InnerCommand is passed to Generate unchanged.
                        if (InnerCommand is JaldeMex.ProcessExpert.Project.Commands.Generate)
                        {
                            (InnerCommand as JaldeMex.ProcessExpert.Project.Commands.Generate).IsAutoAssignment = res.IsSuccess;
                        }
                        else if (InnerCommand is JaldeMex.ProcessExpert.Project.Commands.GenerateContainer)
                        {
                            (InnerCommand as JaldeMex.ProcessExpert.Project.Commands.GenerateContainer).IsAutoAssignment = res.IsSuccess;
                        }
                        else if (InnerCommand is JaldeMex.ProcessExpert.Project.Commands.GenerateMultiContainers)
                        {
                            (InnerCommand as JaldeMex.ProcessExpert.Project.Commands.GenerateMultiContainers).IsAutoAssignment = res.IsSuccess;
                        }
                        ((IGeneratable)Target).Generate(InnerCommand);
                    });
                // When generation was started, this handler leaves the busy flag set.
                query.OnInvocationCompleted(() =>
                    {
                        if (!generateInvoked)
                        {
                            if (busyObj != null) busyObj.IsBusy = false;
                        }
                    });
            }
            else
            {
                result = ((IGeneratable)Target).Generate(InnerCommand);
            }
            // In the auto-assignment path this is the initial success result, returned before the
            // query and any generation have finished.
            return result;

        }

        /// <summary>
        /// Uses a ContainerExplorerViewModel's identifier first, then a ProjectItem model's
        /// identifier, and otherwise returns an empty string.
        /// </summary>
        private string GetIdentifer()
        {
            ContainerExplorerViewModel explorerViewModel = this.Target as ContainerExplorerViewModel;
            if(explorerViewModel != null) 
            {
                return explorerViewModel.Identifier;
            }
            else
            {
                IViewModel viewModelTarget = this.Target as IViewModel;
                if (viewModelTarget != null)
                {
                    JaldeMex.ProcessExpert.Project.ProjectItem target = viewModelTarget.Model as JaldeMex.ProcessExpert.Project.ProjectItem;
                    if (target != null)
                    {
                        return target.Identifier;
                    }
                }                
            }

            return string.Empty;
        }

        public override bool CanExecute()
        {
            return this.InnerCommand.IsEnabled;
        }

        public override void Initialize()
        {
            DisplayName = ProjectTextResources.Generate;

            var target = (IViewModel)Target;
            // Execute also handles GenerateContainer and GenerateMultiContainers when one of those
            // is assigned through the public setter instead.
            InnerCommand = new JaldeMex.ProcessExpert.Project.Commands.Generate { Target = target.Model };
        }

        #endregion public methods

        #region public properties

        public UserCommand InnerCommand { get; set; }

        #endregion public properties
    }
}
