/*
 * Pastes previously copied instances into one or more selected containers of the assignment editor
 * and assigns them there. Initialize must run first: it fetches the copied items through
 * CopyPasteHelper and caches two flags. The first flag says the items belong to the frame's
 * current system and the "Project" domain. The second says every target allows pasting, and
 * CanExecute and ValidateVisibility read both flags. Execute first asks the domain object service
 * to check the project and every target container for modification locks. Only on success does
 * ExecutePasteInstances hand the cached items to the application manager extension, then run
 * AssignInstanceAndGenerate for each target with the returned keys.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Commands
{
    using System.Collections.Generic;

    using System.Linq;

    using JaldeMex.ProcessExpert.Core.Commands;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;

    using JaldeMex.ProcessExpert.Core.DataObjects;

    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.UndoRedo;
    using JaldeMex.ProcessExpert.Project;
    using JaldeMex.ProcessExpert.Project.Commands.InstanceHandler;
    using Queries = JaldeMex.ProcessExpert.Systems.Queries;

    using ProjectTextResources = JaldeMex.ProcessExpert.ProjectWorkArea.Resources.ProjectTextResources;
    using JaldeMex.ProcessExpert.InstantiationWorkArea.EditInstance;

    /// <summary>
    /// Command for PasteInstances
    /// </summary>
    [CommandBinding(typeof(BaseContainerViewModel), CommandTriggers.Menu | CommandTriggers.KeyGesture, CommandInvokingEnvironments.MainMenu, "AssignmentEditor", DisplayCategory = 0, DisplayOrder = 1, SharedBehaviorGroup = "Paste Instances")]
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.V)]
    public class PasteFacet : StaticMultitargetCommand, IWellKnownCommandHolder
    {
        private bool canPaste;

        private bool isVisible;
        /// <summary>
        /// Starts empty and is replaced in Initialize; ExecutePasteInstances pastes whatever this
        /// holds at that point.
        /// </summary>
        private IList<CopyPasteDataItem> items = new List<CopyPasteDataItem>();

        /// <summary>
        ///     Gets or sets WellKnown inner command
        /// </summary>        
        public UserCommand InnerCommand { get; set; }

        #region Public Methods

        /// <summary>
        ///     Executes command
        /// </summary>
        /// <returns>Result of command invocation</returns>
        public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute()
        {
            var assignTo = (BaseContainerViewModel)this.Target;

            if (assignTo != null)
            {
                var container = assignTo.Model as JaldeMex.ProcessExpert.Project.Container;

                if (container != null)
                {
                    // The lock check covers the container's parent project first, then the model
                    // of every selected container, so a lock on any of them blocks the paste.
                    var targetList = new List<object> { container.ParentProject };
                    targetList.AddRange(from item in this.AllTargets.OfType<BaseContainerViewModel>() select (object)item.Model);
                    var invocation = assignTo.Frame.DomainObjectService.ExecuteCommand(new CheckItemsForModificationLock { AllTargets = targetList });
                    // The paste runs only inside this continuation; a failed lock check simply
                    // does nothing further.
                    invocation.ProceedWith(result =>
                                                       {
                                                           if (result.IsSuccess)
                                                           {
                                                               this.ExecutePasteInstances();
                                                           }
                                                       });
                }
            }

            // Success is returned right away, before the lock check has finished, and also when
            // the target is not a container view model.
            return new JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result { IsSuccess = true };
        }

        private void ExecutePasteInstances()
        {
            // If no registered extension implements IApplicationManagerExtension, keys stays null
            // below and every target just has its busy flag cleared.
            var appManagerExtection =
                       ClientContext.Instance.Host.AppExtension.GetExtensions()
                       .FirstOrDefault(ext => ext is IApplicationManagerExtension) as IApplicationManagerExtension;
            foreach (BaseContainerViewModel target in this.AllTargets.OfType<BaseContainerViewModel>())
            {
                // Each target is marked busy before pasting; every branch below either clears the
                // flag or hands its clearing to the command invocation.
                target.IsBusy = true;

                IList<long> keys = appManagerExtection != null ? appManagerExtection.PasteInstances(target.Frame, this.items) : null;
                // A null or empty key list means nothing was pasted, so no assignment command is
                // sent.
                if (keys != null && keys.Any())
                {
                    var command =
                            target.Frame.DomainObjectService.ExecuteCommand(new AssignInstanceAndGenerate { ParentContainer = target.Model as Container, InstancesKeyList = keys.ToList() });
                    // Feedback from the assignment command is routed to the target's frame through
                    // Helper.SubscribeFeedback.
                    command.Subscribe(feedback => Helper.SubscribeFeedback(target.Frame, feedback));

                    // IsBusy is cleared through a callback given to the invocation rather than
                    // directly here.
                    command.PostInvocationCompleteHandleBusyStatus(() => target.IsBusy = false, true);
                }
                else
                {
                    target.IsBusy = false;
                }
            }
        }

        /// <summary>
        ///     Determines whether this instance can execute the specified command.
        /// </summary>
        /// <returns><c>true</c> if this instance can execute the specified command; otherwise, <c>false</c></returns>
        public override bool CanExecute()
        {
            // Both flags come from Initialize, so the command stays disabled until Initialize has
            // run and found pasteable items.
            return this.isVisible && this.canPaste;
        }

        /// <summary>
        ///     Initializes this instance
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = ProjectTextResources.PasteInstances;
            this.IconResourceKey = "IxPaste";
            var addTo = this.Target as BaseContainerViewModel;
            var frame = addTo.Frame.Content;
            string currentSystem = addTo.Frame.System;
            var system = frame.GetCachedResult<JaldeMex.ProcessExpert.Systems.PeSystem>(currentSystem, new Queries.GetSystemFromNamespace { Target = addTo.Frame.System });
            // Stays null when no system is cached for the frame's namespace.
            var systemKey = system?.Key;

            this.items = CopyPasteHelper.RetrieveDataInternalFormat();
            if (this.items.Any())
            {
                var item = this.items.FirstOrDefault();
                // The first item's SystemKey must equal the current system's key; a null first
                // item yields null, which matches only when systemKey is null as well.
                if (((item == null) ? (long?)null : item.SystemKey) == systemKey)
                {
                    // The items must also come from the "Project" domain; otherwise canPaste keeps
                    // its previous value.
                    if (this.items.FirstOrDefault()?.Domain == "Project")
                    {
                        this.canPaste = true;
                    }
                }
            }

            // All returns true when there are no container targets, so in that case visibility
            // depends only on canPaste elsewhere.
            this.isVisible = this.AllTargets.OfType<BaseContainerViewModel>().All(item => item.CanPaste);
        }

        /// <summary>
        ///     Validates the visibility of command
        /// </summary>
        public override void ValidateVisibility()
        {
            // Copies the value cached by Initialize; nothing is recomputed here.
            this.IsVisible = this.isVisible;
        }        

        #endregion
    }
}
