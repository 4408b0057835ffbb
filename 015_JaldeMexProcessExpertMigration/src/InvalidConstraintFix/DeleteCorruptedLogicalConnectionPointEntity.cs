namespace JaldeMex.ProcessExpert.Migration.InvalidConstraintFix
{
    using FoundationEssentials.Services;
    using Topology;

    /// <summary>
    /// Delete corrupted logical connection point entity
    /// corrupted entity whose CommunicationSocket's connectionpoint refers to another entity and that is not included in the network
    /// </summary>
    public static class DeleteCorruptedLogicalConnectionPointEntity
    {
        /// <summary>
        /// Delete corrupted logical connection point entity
        /// </summary>
        public static void DeleteCorruptLogicalConnectionPoint()
        {
            foreach (var entity in SvcExecutionContext.Current.DataProvider.All<LogicalConnectionPoint>())
            {
                // Evicted only when both hold: the socket refers to another connection point, and
                // the network does not include this entity.
                if (entity.CommunicationSocket.ConnectionPoint != entity && !entity.Network.ConnectionPoints.Contains(entity))
                {
                    entity.Evict();
                }

            }
        }
    }
}
