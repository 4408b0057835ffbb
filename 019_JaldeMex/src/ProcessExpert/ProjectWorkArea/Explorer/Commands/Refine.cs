/*
 * Puts a content item into refinement mode by giving the target an IRefinable wrap. The wrap holds
 * project commands to start, save and stop refinement plus a query that reports unsaved changes,
 * all aimed at the target's model. A separate StartRefinement instance in InnerCommand decides
 * enablement and supplies the disabled reason.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer.Commands
{
    using ClientEssentials.UIFramework;
    using FoundationEssentials.Services;
    using FoundationEssentials.DataContracts;    
    using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;

    using Interfaces;
    using Project.Queries;
    using Project;
    
    /// <summary>
    /// Represents a command that will go into refinement mode for content item
    /// </summary>
    public class Refine : StaticTargetCommand, IWellKnownCommandHolder
    {
        #region public methods

        public override Result Execute()
        {
            var targetModel = ((IViewModel)Target).Model;
            WrapParameters wrapParams = new WrapParameters
            {
                OpenCommand = new JaldeMex.ProcessExpert.Project.Commands.StartRefinement { Target = targetModel },
                //for refine content, we will populate save command initially, but will be overwritten in refine model
                SaveCommand = new JaldeMex.ProcessExpert.Project.Commands.SaveRefinement { Target = targetModel, IsEnabled = true, IsVisible = true },
                CloseCommand = new JaldeMex.ProcessExpert.Project.Commands.StopRefinement { Target = targetModel },
                IsDirtyQuery = new IsRefineContentModified { Target = targetModel }
            };
            // Target must implement both IViewModel and IRefinable; the result of InitializeWrap
            // is returned as is.
            return ((IRefinable)Target).InitializeWrap(wrapParams);
        }

        public override bool CanExecute()
        {
            // When the inner command is disabled, its reason is copied so it can be shown; when it
            // is enabled, ReasonIfDisabled is left as it was.
            bool isEnabled = InnerCommand.IsEnabled;
            if(!isEnabled)
            {
                ReasonIfDisabled = InnerCommand.ReasonIfDisabled;
            }
            return isEnabled;
        }

        public override void Initialize()
        {
            DisplayName = ProjectTextResources.Refine;
            // Only CanExecute uses this instance; Execute builds its own StartRefinement for the
            // wrap.
            InnerCommand = new JaldeMex.ProcessExpert.Project.Commands.StartRefinement { Target = ((IViewModel)Target).Model };
        }

        #endregion public methods

        #region public properies

        public UserCommand InnerCommand { get; set; }

        #endregion public propeties

    }
}
