/*
 * Moves topology node entities into new topology folders from the domain root or a folder, and
 * returns an XML summary of the moves. Execute walks the moved items, sends a notification and
 * audit progress for each, and hands each one to DomainRoot.MoveEntity together with one shared
 * MoveSummary element. An item locked by concurrent use is skipped with a notification, unless it
 * is the only item, in which case the lock exception is rethrown.
 */
using System.Xml.Linq;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [CommandBinding(typeof(DomainRoot),
                    CommandTriggers.Menu | CommandTriggers.MoveItems,
                    CommandInvokingEnvironments.Design,
                    "Topology", false)]
    [CommandBinding(typeof(TopologyFolder),
                    CommandTriggers.Menu | CommandTriggers.MoveItems,
                    CommandInvokingEnvironments.Design,
                    "Topology", false)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class Move : StaticTargetCommandWithArgs
    {
        public override void Initialize()
        {
            DisplayName = "Move";
            AdditionalInfo = "Move";
        }

        public override bool CanExecute()
        {   
            // Only MoveArgs arguments make the command runnable; Execute repeats the check with
            // as.
            return Arguments is JaldeMex.ProcessExpert.Core.Commands.MoveArgs;
        }
        
        public override Result Execute()
        {
            ResultObject<XElement> resultObj = new ResultObject<XElement>();
            MoveArgs moveArgs = Arguments as MoveArgs;
            bool isSuccess = true;
            // Null arguments or an empty item list return the result object without setting
            // IsSuccess or Result.
            if (moveArgs != null && moveArgs.MovedItem.Count != 0)
            {
                var moveSummaryNode = new XElement("MoveSummary");
                foreach (MoveOperationItem item in moveArgs.MovedItem)
                {
                    // Each moved entity must be a NodeEntity and each new parent a TopologyFolder;
                    // any other type throws on the cast.
                    NodeEntity movedEntity = (NodeEntity)item.MovedEntity;
                    TopologyFolder latestParent = (TopologyFolder)item.LatestParent;
                    JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification("Move", latestParent.FullPath, "Move " + movedEntity.EntityType, movedEntity.EntityType);

                    FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                    try
                    {
                        // Every item writes into the same MoveSummary element, which becomes the
                        // Result.
                        DomainRoot.MoveEntity(movedEntity, latestParent, moveSummaryNode);
                    }
                    catch (FoundationEssentials.Exceptions.ConcurrentUsageException)
                    {
                        isSuccess = false;
                        string message = string.Format(CultureInfo.InvariantCulture, "{0} is not moved - locked for modification", movedEntity.Identifier);
                        JaldeMex.ProcessExpert.Core.NotificationHelper.SendNotification("Move", latestParent.FullPath, message, movedEntity.EntityType);
                        // With one item, a lock ends the whole command by rethrowing after "Not
                        // successful". With several, the locked item is skipped: for three items
                        // where the second is locked, the first and third are moved and progress
                        // ends "Completed with warnings".
                        if (moveArgs != null && moveArgs.MovedItem.Count == 1)
                        {
                            FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
                            throw;
                        }
                    }
                }
                // IsSuccess is true even when items were skipped; only the final progress text
                // shows the warning.
                resultObj.IsSuccess = true;
                resultObj.Result = moveSummaryNode;
                FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress(isSuccess ? "Completed" : "Completed with warnings");
            }

            return resultObj;
        }
    }
}
