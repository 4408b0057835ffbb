/*
 * Handles a drag-and-drop of application instances onto a project or container. Execute reopens
 * the target, then locks either the project or the container's parents, plus the parents of every
 * supported container of the project, and only then passes the dropped instances to ProjectHelper.
 * If locking hits a concurrent user, a client feedback dialog decides what happens: continue
 * without the associated-container step, cancel, or wait and retry. For container targets,
 * LoadTarget holds a per-project monitor that is released only when the service transaction ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Project.Source.Helper;

namespace JaldeMex.ProcessExpert.Project.Commands
{
    /// <summary>
    /// This class is used to Assign selected Instance to the specified Container.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    [CommandBinding(typeof(ProjectItem), CommandTriggers.DragDrop, CommandInvokingEnvironments.Explorer, "Project")]
    public class Assign : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Project key of the target.
        /// </summary>
        [DataMember]
        public long ProjectKey
        {
            get;
            set;
        }

        /// <summary>
        /// Container key of the target.
        /// </summary>
        [DataMember]
        public long ContainerKey
        {
            get;
            set;
        }

        /// <summary>
        /// Instances dropped in the target.
        /// </summary>
        public List<ApplicationInstance> DroppedInstances
        {
            // DroppedInstances has no DataMember attribute, so the DataContract serializer does
            // not carry it with the command. It must be set on the live instance, and it is passed
            // unchanged to both ProjectHelper calls.
            get;
            set;
        }

        /// <summary>
        /// The order is fixed: load, lock, reload after a conflict, then assign. On cancel, the
        /// freshly created empty AssignResult is returned unchanged.
        /// </summary>
        [SuppressMessage(
          "PESRules.PESStyleRules",
          "SE1000:MaxMethodLines",
          Justification = "Suppression is OK here.")]
        public override Result Execute()
        {
            LoadTarget();
            var resultObject = new ResultObject<AssignResult> { Result = new AssignResult() };
            bool isCancel = false;

            Container desiredContainer = Target as Container;
            bool lockedOnce = false;
            bool lockAcquired = TryAcquireLock(out isCancel, desiredContainer, ref lockedOnce);

            // lockedOnce is set only after a conflict, when the dialog and possibly a 60 second
            // wait have passed; reopening gives the later steps a freshly opened Target. Each
            // LoadTarget call also enters the monitor once more and schedules one more exit, so
            // enters and exits stay paired.
            if (lockedOnce)
            {
                LoadTarget();
            }

            if (isCancel == false)
            {
                var moveArgs = Arguments as MoveArgs;
                bool multiContainerAssign;
                resultObject = ProjectHelper.InternalExecute(
                                                   (IAssignable)Target,
                                                   ContainerKey,
                                                   moveArgs,
                                                   DroppedInstances,
                                                   out multiContainerAssign,
                                                   false);

                // lockAcquired is false only when the user answered Continue after a conflict. In
                // that case instances are assigned to the target, but associated containers are
                // skipped.
                if (lockAcquired)
                {
                    ProjectHelper.AssignAssociatedContainer(
                                                resultObject,
                                                Target,
                                                ContainerKey,
                                                moveArgs,
                                                DroppedInstances,
                                                multiContainerAssign,
                                                false);
                }
            }

            return resultObject;
        }

        /// <summary>
        /// Returns true when every lock was taken, or taken on a later retry, and false after a
        /// Continue answer; isCancel reports a Cancel answer. An exception from the first lock,
        /// above the try block, is not caught here.
        /// </summary>
        public bool TryAcquireLock(out bool isCancel, Container container, ref bool lockedOnce)
        {
            bool lockAcquired = true;
            isCancel = false;
            Project parentProject = container == null ? (Project)Target : container.ParentProject;
            //lock the Container for assignment
            if (container == null)
            {
                (parentProject).LockForModification(parentProject.Identifier, String.Format(CultureInfo.InvariantCulture, "assigning facets"), true);
            }
            else
            {
                container.LockParentsForAssignment();
            }

            #region Get all associated containers lock ...
            try
            {
                // Null entries are skipped. A ConcurrentUsageException from any of these parent
                // locks jumps to the feedback handling below.
                IList<Container> supportedContainers = ProjectDomainRoot.GetSupportedContainers(parentProject);

                foreach (var con in supportedContainers)
                {
                    if (con != null)
                        con.LockParentsForAssignment();
                }
            }
            catch (ConcurrentUsageException)
            {
                lockedOnce = true;

                //Feedback dialog and Retry operation
                var feedbackRequest = new AutoAssignmentFeedbackRequest(Target);
                // The reply flags are tested in the order Continue, IsCancel, Retry, so the first
                // one set wins. If none is set, the method returns true with isCancel false.
                var autoAssignmentFeedback = (AutoAssignmentFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedbackRequest);
                if (autoAssignmentFeedback.Continue)
                {
                    lockAcquired = false;
                }
                else if (autoAssignmentFeedback.IsCancel)
                {
                    // no need to retry, simply exit
                    isCancel = true;
                }
                else if (autoAssignmentFeedback.Retry)
                {
                    // sleep 60 sec and just try to lock again
                    System.Threading.Thread.Sleep(60000);
                    // After waiting 60,000 ms (60 seconds), the whole method runs again, including
                    // the first lock. lockedOnce stays true, and the shown code sets no limit on
                    // the number of retries.
                    lockAcquired = this.TryAcquireLock(out isCancel, container, ref lockedOnce);
                }
            }

            #endregion

            return lockAcquired;
        }

        private List<ApplicationInstance> alreadyAssigned = new List<ApplicationInstance>();

        /// <summary>
        /// Only for container targets: enters the monitor of the synchronization root keyed by
        /// ProjectKey and registers the matching exit for transaction end, so the lock spans the
        /// whole transaction rather than this method. It then reopens Target by ContainerKey. A
        /// Project target is left as it is.
        /// </summary>
        private void LoadTarget()
        {
            if (!(Target is Project))
            {
                System.Threading.Monitor.Enter(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
                SvcExecutionContext.Current.ExecuteOnTransactionEnd(() =>
        {
            System.Threading.Monitor.Exit(SvcExecutionContext.Current.ServiceHub.ProcessSynchronizer.GetSynchronizationRoot<Container>(ProjectKey));
        });
                Target = SvcExecutionContext.Current.DataProvider.Open<Container>(ContainerKey);
            }
        }

        /// <summary>
        /// Determine if this command can be executed.
        /// </summary>
        /// <returns>True if can execute otherwise false.</returns>
        public override bool CanExecute()
        {
            // Always enabled; whether the assignment can proceed is settled by locking and the
            // feedback dialog in Execute.
            return true;
        }

        // This method is responsible for initializing this instance then derived command.
        public override void Initialize()
        {
        }
    }
}
