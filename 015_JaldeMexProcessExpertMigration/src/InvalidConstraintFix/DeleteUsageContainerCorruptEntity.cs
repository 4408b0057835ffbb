/*
 * Evicts "Hardware Mapping" and "Service Mapping" UsageContainer entities when no mapping joins
 * the container's ReferredEntity and DependentEntity. A container is also evicted when that lookup
 * throws EntityNotFoundException.
 */
namespace JaldeMex.ProcessExpert.Migration.InvalidConstraintFix
{
    using Core.DataObjects;
    using Executable;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using Repository;
    using System.Linq;

    /// <summary>
    /// Delete corrupted usage container entity
    /// </summary>
    public static class DeleteUsageContainerCorruptEntity
    {
        /// <summary>
        /// Delete corrupted usage container entity
        /// </summary>
        public static void DeleteCorruptedUsageContainer()
        {
            // Matching is by exact UsageDescription text, so containers with any other description
            // are left alone.
            var hardwareMappingContainers = SvcExecutionContext.Current.DataProvider.All<UsageContainer>().Where(x => x.UsageDescription == "Hardware Mapping");
            foreach (var entity in hardwareMappingContainers)
            {
                // The placeholders bind in order: ReferredEntity as Device and DependentEntity as
                // Parent.
                try
                {
                    //Check if it is corrupted entity
                    if (!SvcExecutionContext.Current.DataProvider.Where<HardwareMapping>("Device = ? and Parent = ?",entity.ReferredEntity,entity.DependentEntity).Any())
                        entity.Evict();
                }
                catch (EntityNotFoundException)
                {
                    // A lookup that fails because an entity is not found also counts as
                    // corruption.
                    entity.Evict();
                }
            }
            // This second pass follows the same pattern, matching ReferredEntity against
            // ServiceHandler instead of Device.
            var serviceMappingContainers = SvcExecutionContext.Current.DataProvider.All<UsageContainer>().Where(x => x.UsageDescription == "Service Mapping");
            foreach (var entity in serviceMappingContainers)
            {
                try
                {
                    //Check if it is corrupted entity
                    if (!SvcExecutionContext.Current.DataProvider.Where<ServiceMapping>("ServiceHandler = ? and Parent = ?", entity.ReferredEntity, entity.DependentEntity).Any())
                        entity.Evict();
                }
                catch (EntityNotFoundException)
                {
                    // As in the hardware pass, a missing entity leads to eviction.
                    entity.Evict();
                }
            }
        }
    }
}
