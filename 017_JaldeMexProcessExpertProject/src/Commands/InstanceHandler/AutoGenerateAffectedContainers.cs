/*
 * Generates a batch of containers, given as numeric keys, and reports the ones it could not
 * handle. Execute resolves the keys through ProjectHelper into usable containers plus a separate
 * list of ignored ones. It groups the usable containers by parent project and hands each group to
 * that project's own auto-generation, but only when the project has auto-generation turned on.
 * Afterwards it sends notifications and audit progress and warning entries for two cases: nothing
 * usable was resolved while invalid instances were flagged, or some containers were ignored.
 */
namespace JaldeMex.ProcessExpert.Project.Commands.InstanceHandler
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using Helper;
    using Core;
    using Source.Helper;
    using ProcessExpert.Core.Helper;

    /// <summary>
    /// Auto generation of affected containers command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands.InstanceHandler")]
    public class AutoGenerateAffectedContainers : StaticTargetCommand
    {

        #region Public Properties
        /// <summary>
        /// Gets or sets list of containers to generate
        /// </summary>
        [DataMember]
        public IList<long> AffectedContainers
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the affected containers tree has Invalid Instances
        /// </summary>
        [DataMember]
        public bool HasInvalidInstances
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns if the command can be executed.
        /// </summary>
        /// <returns>Returns if the command can be executed.</returns>
        public override bool CanExecute()
        {
            // No precondition is checked here, so every request reaches Execute.
            return true;
        }

        /// <summary>
        /// Auto generates the given containers which are stored as long ids and notifies about invalid or locked containers
        /// </summary>
        /// <returns>
        /// The result.
        /// </returns>
        public override Result Execute()
        {
            #region Containers from keys extraction

            IList<Container> ignoredContainers;
            // The helper splits the keys into two lists, and both are used below: the usable
            // containers are generated, and the ignored ones are only reported.
            IEnumerable<Container> containers = ProjectHelper.GetContainersFromKeys(this.AffectedContainers, out ignoredContainers);

            #endregion Containers from keys extraction

            #region Generate Containers

            // Duplicates are removed before grouping, so each project receives each container
            // once. For example, if the keys resolve to A1, A1 and A2 under project P
            // (auto-generate on) and B1 under project Q (off), P generates [A1, A2] and B1 is left
            // as it is.
            foreach (KeyValuePair<Project, List<Container>> containerDictionary in containers.Distinct().GroupBy(container => container.ParentProject).ToDictionary(i => i.Key, i => i.ToList()))
            {
                if (containerDictionary.Key.AutoGenerate)
                {
                    containerDictionary.Key.AutoGenerateContainers(containerDictionary.Value);
                }
            }
            #endregion Generate Containers

            // This block runs only when both conditions hold. An empty result without the
            // invalid-instances flag sends no notification at all.
            if (containers.Count() == 0 && 
               (this.HasInvalidInstances)) 
            {
                // With the shown resources, this formats to "Multiple Containers", and the
                // progress key on the next line becomes "Generate Containers".
                string displayValue = string.Format(
                                                CultureInfo.InvariantCulture, 
                                                Resources.MultipleContainers, 
                                                Resources.Container); 
                string progressMessageKey = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Resources.Generate, "Containers");
                NotificationHelper.SendNotification(
                                                Resources.Generate, 
                                                displayValue, 
                                                progressMessageKey, 
                                                Resources.Container, 
                                                false);

                // The order matters: the summary notification comes first, then progress is
                // marked, then the detail message, and finally the warning completion status.
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                NotificationHelper.SendNotification(Resources.Generate, Resources.Container, string.Format(CultureInfo.CurrentCulture, Resources.ContainersInvalidFacets), Resources.Container, false);
                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings"); 
            }

            // This check does not depend on the block above, so both can run and each sends its
            // own summary notification.
            if(ignoredContainers.Any())
            {
                string displayValue = string.Format(
                                                CultureInfo.InvariantCulture,
                                                Resources.MultipleContainers,
                                                Resources.Container);
                string progressMessageKey = string.Format(CultureInfo.InvariantCulture, "{0} {1}", Resources.Generate, "Containers");
                NotificationHelper.SendNotification(
                                                Resources.Generate,
                                                displayValue,
                                                progressMessageKey,
                                                Resources.Container,
                                                false);

                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

                // Each distinct ignored container gets one notification, located by its full path,
                // with its identifier filled into the "cannot be generated as it is locked"
                // message.
                foreach (Container container in ignoredContainers.Distinct())
                {
                    NotificationHelper.SendNotification(Resources.Generate, container.EntityFullPath, string.Format(CultureInfo.CurrentCulture, Resources.ContainerLockedFromAutoGen, container.Identifier), Resources.Container, false);
                }

                SvcExecutionContext.Current.AuditProvider.Warning("Completed with warnings");
            }
            // Success is returned in every case. Skipped or invalid containers show up only as
            // notifications and audit warnings, never as a failed result.
            return new Result
            {
                IsSuccess = true
            };
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
        }


        #endregion
    }
}
