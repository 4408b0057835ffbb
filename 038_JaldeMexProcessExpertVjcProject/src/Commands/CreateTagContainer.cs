using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Core;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Create tag container
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class CreateTagContainer : CreateTransientBase<Cluster, TagContainer>
    {
        /// <summary>
        /// Gets or sets Tag container name.
        /// </summary>
        /// <value>
        /// The tag container name.
        /// </value>
        [DataMember]
        public string NewTagContainerName { get; set; }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public override void Initialize()
        {
            // The parent is a Cluster.
            DisplayName = "Create Tag Container";
        }

        /// <summary>
        /// Executes if can execute command returns true.
        /// </summary>
        /// <returns>
        /// instance of Result.
        /// </returns>
        public override Result Execute()
        {
            // With no name given, the base class creates the container; with a name, creation goes
            // through the Cluster so that the name is checked for uniqueness.
            if (string.IsNullOrEmpty(NewTagContainerName))
            {
                return base.Execute();
            }
            else
            {
                return GetResult();
            }
        }

        /// <summary>
        /// Gets the result for create Tag container command based on given tag container name.
        /// </summary>
        /// <returns>instance of ResultObject of TagContainer.</returns>
        private Result GetResult()
        {
            var context = new ResultObject<TagContainer>();

            using (var transaction = new TransactionRecord("Create", ((Cluster)Target).EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Tag Container"), ((Cluster)Target).EntityType))
            {
                // A null result means the name is already used in this cluster.
                var result = ((Cluster)Target).CreateTagContainer(NewTagContainerName, true);

                if (result == null)
                {
                    var targetObj = (Cluster)Target;
                    // A duplicate name is reported as a notification and an audit failure, not
                    // thrown as an exception, and the transaction is left incomplete.
                    NotificationHelper.SendNotification("Create", targetObj.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "Tagcontainer name is not unique"), targetObj.EntityType);
                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    context.IsSuccess = false;

                    transaction.Complete = false;
                }
                else
                {
                    context.Result = (TagContainer)result;
                    context.IsSuccess = true;

                    transaction.Complete = true;
                }
            }

            return context;
        }

        /// <summary>
        /// Determines whether this instance can the command or not
        /// </summary>
        /// <returns>
        /// <c>true</c> if this instance can execute; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanExecute()
        {
            bool canExecute = true;
            // The base check applies only when no name is given; a command that names its
            // container can always execute.
            if (string.IsNullOrEmpty(this.NewTagContainerName))
            {
                canExecute = base.CanExecute();
            }

            return canExecute;
        }
    }
}
