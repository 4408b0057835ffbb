/*
 * Keeps two-sided records of links between parameters, or between roles, that belong to different
 * product instances, and pushes values from a source across those links. Each create or remove
 * method opens both owning instances through the current execution context's data provider. It
 * edits the per-owner info entries stored in each instance's ExternalLinkInfo, then rebuilds the
 * live object's collection from that stored list so the two stay in step. The source side holds
 * entries pointing at the target, and the target side holds the mirror entry pointing back. The
 * two setter methods write into the other instance and collect each changed instance in
 * ModifiedInstances for the caller to read afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using Parameter = JaldeMex.ProcessExpert.Solver.Parameter;
using Template = JaldeMex.ProcessExpert.Solver.Template;
using Interface = JaldeMex.ProcessExpert.Solver.Interface;

namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// One object keeps ModifiedInstances across calls, so it gathers every instance changed by
    /// successive set calls for as long as it lives.
    /// </summary>
    class ExternalSolver : IExternalSolver
    {
        public IList<Element> Elements { get; set; }
        /// <summary>
        /// Filled only by the two Set methods, guarded by Contains so an instance appears at most
        /// once; the private setter lets callers read or edit the list but not replace it.
        /// </summary>
        public List<Instance> ModifiedInstances { get; private set; }

        /// <summary>
        /// Starting with an empty list means the Contains and Add calls in the setters always have
        /// a list to work on.
        /// </summary>
        public ExternalSolver()
        {
            ModifiedInstances = new List<Instance>();
        }

        #region IExternalSolver Members
        /// <summary>
        /// Each add is guarded by a lookup on instance key plus full path, so calling this twice
        /// with the same pair leaves one entry on each side. The source gets a dependent entry and
        /// the target gets a dependency entry.
        /// </summary>
        public void CreateExternalLinkedParameter(InterfaceParameter sourceParameter, InterfaceParameter targetParameter)
        {
            // The root parent must be a Template, or the cast throws InvalidCastException; its
            // InstanceId selects which stored Instance is opened.
            var sourceTemplate = (Template)sourceParameter.RootParent;
            var sourceInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(sourceTemplate.InstanceId);
            var targetparameterTemplate = (Template)targetParameter.RootParent;
            var targetParameterInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(targetparameterTemplate.InstanceId);
            // Info entries are matched by OwnerPath against the parameter's FullPath, so an
            // instance holds one info entry per linked parameter path.
            var sourceParameterExternalInfo = sourceInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.FirstOrDefault(linkedParameterInfo => linkedParameterInfo.OwnerPath == sourceParameter.FullPath);
            if (sourceParameterExternalInfo == null)
            {
                sourceParameterExternalInfo = new ExternalLinkedParameterInfo { OwnerPath = sourceParameter.FullPath };
                sourceInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.Add(sourceParameterExternalInfo);
            }
            // The lookup runs on the live parameter's ExternalDependents and needs both the target
            // instance key and the target path to match, so the same path in two different
            // instances gives two separate entries.
            var externalLinkedParameter = sourceParameter.ExternalDependents.FirstOrDefault(linkedParameter => linkedParameter.InstanceKey == targetParameterInstance.Key && linkedParameter.FullPath == targetParameter.FullPath);
            if (externalLinkedParameter == null)
            {
                externalLinkedParameter = new ExternalLinkedParameter
                {
                    InstanceKey = targetParameterInstance.Key,
                    FullPath = targetParameter.FullPath
                };
                sourceParameterExternalInfo.LinkedDependentParameters.Add(externalLinkedParameter);
                // The live collection is rebuilt from the stored list rather than appended to, so
                // it mirrors exactly what the instance record holds.
                sourceParameter.ExternalDependents.ClearAndAddRange(sourceParameterExternalInfo.LinkedDependentParameters);
            }

            var targetParameterExternalInfo = targetParameterInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.FirstOrDefault(linkedParameterInfo => linkedParameterInfo.OwnerPath == targetParameter.FullPath);
            if (targetParameterExternalInfo == null)
            {
                targetParameterExternalInfo = new ExternalLinkedParameterInfo { OwnerPath = targetParameter.FullPath };
                targetParameterInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.Add(targetParameterExternalInfo);
            }
            // Mirror check on the target side: it looks for an entry that points back at the
            // source instance key and source path.
            var targetParameterExternalLinkedParameter = targetParameter.ExternalDependencies.FirstOrDefault(linkedParameter => linkedParameter.InstanceKey == sourceInstance.Key
                                                                                                                                        && linkedParameter.FullPath == sourceParameter.FullPath);
            // When the back-reference already exists, nothing else is added, and its cached Value
            // is left as it is.
            if (targetParameterExternalLinkedParameter != null) return;
            // The target side also stores the source's Type and its current string value, so the
            // target carries a copy of the value taken when the link is made;
            // SetExternalLinkedParameterValue refreshes this copy later.
            targetParameterExternalLinkedParameter = new ExternalLinkedParameter
                {
                    InstanceKey = sourceInstance.Key,
                    FullPath = sourceParameter.FullPath,
                    Type = sourceParameter.Type,
                    Value = sourceParameter.GetStringValue()
                };
            targetParameterExternalInfo.LinkedDependencyParameters.Add(targetParameterExternalLinkedParameter);
            targetParameter.ExternalDependencies.ClearAndAddRange(targetParameterExternalInfo.LinkedDependencyParameters);
        }

        /// <summary>
        /// Same two-sided, find-or-create pattern as for parameters, keyed by OwnerFullPath. Each
        /// role entry also carries a snapshot of the other side's enabled and connected flags, its
        /// identifiers and its "$Description" parameter value.
        /// </summary>
        public void CreateExternalLinkedRole(Role sourceRole, Role targetRole)
        {
            var sourceTemplate = (Template)sourceRole.RootParent;
            var sourceInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(sourceTemplate.InstanceId);
            var targetTemplate = (Template)targetRole.RootParent;
            var targetInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(targetTemplate.InstanceId);

            var sourceRoleExternalInfo = sourceInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.FirstOrDefault(linkedRoleInfo => linkedRoleInfo.OwnerFullPath == sourceRole.FullPath);
            if (sourceRoleExternalInfo == null)
            {
                sourceRoleExternalInfo = new ExternalLinkedRoleInfo() { OwnerFullPath = sourceRole.FullPath };
                sourceInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.Add(sourceRoleExternalInfo);
            }
            var externalLinkedRole = sourceRole.ExternalLinkedRoles.FirstOrDefault(linkedRole => linkedRole.InstanceId == targetInstance.Key && linkedRole.FullPath == targetRole.FullPath);
            if (externalLinkedRole == null)
            {
                // The target's state is copied when the link is made;
                // SetExternalLinkedRoleImplicitValues later refreshes the matching copy held on
                // the other side.
                externalLinkedRole = new ExternalLinkedRole
                {
                    InstanceId = targetInstance.Key,
                    FullPath = targetRole.FullPath,
                    IsEnabled = targetRole.IsEnabled,
                    IsInternallyConnected = targetRole.IsInternallyConnected,
                    InstanceIdentifier = targetTemplate.Identifier,
                    TemplateIdentifier = targetTemplate.TemplateIdentifier,
                    InstanceDescription = targetTemplate.GetParameterValue("$Description")

                };
                sourceRoleExternalInfo.LinkedRoles.Add(externalLinkedRole);
                sourceRole.ExternalLinkedRoles.ClearAndAddRange(sourceRoleExternalInfo.LinkedRoles);
            }


            var targetRoleExternalInfo = targetInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.FirstOrDefault(linkedRoleInfo => linkedRoleInfo.OwnerFullPath == targetRole.FullPath);
            if (targetRoleExternalInfo == null)
            {
                targetRoleExternalInfo = new ExternalLinkedRoleInfo() { OwnerFullPath = targetRole.FullPath };
                targetInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.Add(targetRoleExternalInfo);
            }
            var targetRoleExternalLinkedRole = targetRole.ExternalLinkedRoles.FirstOrDefault(linkedRole => linkedRole.InstanceId == sourceInstance.Key && linkedRole.FullPath == sourceRole.FullPath);
            // Returning here when the back-link exists means its existing snapshot is not
            // refreshed by this call.
            if (targetRoleExternalLinkedRole != null) return;

            targetRoleExternalLinkedRole = new ExternalLinkedRole
                {
                    InstanceId = sourceInstance.Key,
                    FullPath = sourceRole.FullPath,
                    IsEnabled = sourceRole.IsEnabled,
                    IsInternallyConnected = sourceRole.IsInternallyConnected,
                    InstanceIdentifier = sourceTemplate.Identifier,
                    TemplateIdentifier = sourceTemplate.TemplateIdentifier,
                    InstanceDescription = sourceTemplate.GetParameterValue("$Description")
                };
            targetRoleExternalInfo.LinkedRoles.Add(targetRoleExternalLinkedRole);
            targetRole.ExternalLinkedRoles.ClearAndAddRange(targetRoleExternalInfo.LinkedRoles);
        }

        /// <summary>
        /// Reverses CreateExternalLinkedParameter. On each side it removes the matched entry from
        /// the stored list, rebuilds the live collection from that list, and drops the info entry
        /// once its list is empty, so no owner record with no links is left in an instance.
        /// </summary>
        public void RemoveExternalLinkedParameter(InterfaceParameter sourceParameter, InterfaceParameter targetParameter)
        {
            var sourceTemplate = (Template)sourceParameter.RootParent;
            var sourceInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(sourceTemplate.InstanceId);
            var targetparameterTemplate = (Template)targetParameter.RootParent;
            var targetParameterInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(targetparameterTemplate.InstanceId);
            var sourceParameterExternalInfo = sourceInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.FirstOrDefault(linkedParameterInfo => linkedParameterInfo.OwnerPath == sourceParameter.FullPath);
            // When the source has no info entry, the source side is skipped but the target side is
            // still processed.
            if (sourceParameterExternalInfo != null)
            {
                var externalLinkedParameter = sourceParameter.ExternalDependents.FirstOrDefault(linkedParameter => linkedParameter.InstanceKey == targetParameterInstance.Key && linkedParameter.FullPath == targetParameter.FullPath);
                if (externalLinkedParameter != null)
                {
                    sourceParameterExternalInfo.LinkedDependentParameters.Remove(externalLinkedParameter);
                    sourceParameter.ExternalDependents.ClearAndAddRange(sourceParameterExternalInfo.LinkedDependentParameters);
                }

                // This emptiness check runs whether or not a match was removed above, so an info
                // entry that was already empty is also dropped.
                if (sourceParameterExternalInfo.LinkedDependentParameters.Count == 0)
                    sourceInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.Remove(sourceParameterExternalInfo);
            }

            var targetParameterExternalInfo = targetParameterInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.FirstOrDefault(linkedParameterInfo => linkedParameterInfo.OwnerPath == targetParameter.FullPath);
            // With no target info entry the method ends here; the braced block below is a plain
            // scope that runs only when the entry exists.
            if (targetParameterExternalInfo == null) return;
            {
                var targetParameterExternalLinkedParameter = targetParameter.ExternalDependencies.FirstOrDefault(linkedParameter => linkedParameter.InstanceKey == sourceInstance.Key
                                                                                                                                       && linkedParameter.FullPath == sourceParameter.FullPath);
                if (targetParameterExternalLinkedParameter != null)
                {
                    targetParameterExternalInfo.LinkedDependencyParameters.Remove(targetParameterExternalLinkedParameter);
                    targetParameter.ExternalDependencies.ClearAndAddRange(targetParameterExternalInfo.LinkedDependencyParameters);
                }
            }
            // Example: a target parameter with dependency links from two sources keeps its info
            // entry after the first removal (Count 1) and loses it after the second (Count 0).
            if (targetParameterExternalInfo.LinkedDependencyParameters.Count == 0)
                targetParameterInstance.ExternalLinkInfo.ExternalLinkedParameterInfos.Remove(targetParameterExternalInfo);
        }

        /// <summary>
        /// Role version of the removal, with the same steps and empty-entry cleanup, using
        /// LinkedRoles and OwnerFullPath.
        /// </summary>
        public void RemoveExternalLinkedRole(Role sourceRole, Role targetRole)
        {
            var sourceTemplate = (Template)sourceRole.RootParent;
            var sourceInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(sourceTemplate.InstanceId);
            var targetTemplate = (Template)targetRole.RootParent;
            var targetInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(targetTemplate.InstanceId);
            var sourceRoleExternalInfo = sourceInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.FirstOrDefault(linkedRoleInfo => linkedRoleInfo.OwnerFullPath == sourceRole.FullPath);
            // As with parameters, a missing source info entry skips only the source side.
            if (sourceRoleExternalInfo != null)
            {
                var externalLinkedRole = sourceRole.ExternalLinkedRoles.FirstOrDefault(linkedRole => linkedRole.InstanceId == targetInstance.Key && linkedRole.FullPath == targetRole.FullPath);
                if (externalLinkedRole != null)
                {
                    sourceRoleExternalInfo.LinkedRoles.Remove(externalLinkedRole);
                    sourceRole.ExternalLinkedRoles.ClearAndAddRange(sourceRoleExternalInfo.LinkedRoles);
                }
                if (sourceRoleExternalInfo.LinkedRoles.Count == 0)
                    sourceInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.Remove(sourceRoleExternalInfo);
            }
            var targetRoleExternalInfo = targetInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.FirstOrDefault(linkedRoleInfo => linkedRoleInfo.OwnerFullPath == targetRole.FullPath);
            // A missing target info entry ends the method; the braced block below runs only when
            // the entry exists.
            if (targetRoleExternalInfo == null) return;
            {
                var targetRoleExternalLinkedRole = targetRole.ExternalLinkedRoles.FirstOrDefault(linkedRole => linkedRole.InstanceId == sourceInstance.Key && linkedRole.FullPath == sourceRole.FullPath);
                if (targetRoleExternalLinkedRole != null)
                {
                    targetRoleExternalInfo.LinkedRoles.Remove(targetRoleExternalLinkedRole);
                    targetRole.ExternalLinkedRoles.ClearAndAddRange(targetRoleExternalInfo.LinkedRoles);
                }
            }
            if (targetRoleExternalInfo.LinkedRoles.Count == 0)
                targetInstance.ExternalLinkInfo.ExternalLinkedRoleInfos.Remove(targetRoleExternalInfo);
        }

        /// <summary>
        /// Pushes one source parameter's value across one link. The instance named by the link's
        /// InstanceKey is opened and the target is resolved by path in its solver instance. If the
        /// path resolves to nothing, or to something that is not an InterfaceParameter, the as-cast
        /// gives null and the call does nothing.
        /// </summary>
        public void SetExternalLinkedParameterValue(Parameter sourceParameter, ExternalLinkedParameter externalLinkedParameter)
        {
            var externalProductInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(externalLinkedParameter.InstanceKey);
            var targetParameter = externalProductInstance.SolverInstance.GetParameter(externalLinkedParameter.FullPath) as InterfaceParameter;
            var sourceTemplate = (Template)sourceParameter.RootParent;
            if (targetParameter != null)
            {
                // This refreshes the cached Value on the target's back-reference for this source,
                // matched by the source template's InstanceId and the source path; only the first
                // match is updated.
                foreach (var targetParameterExternalLinkedParameter in targetParameter.ExternalDependencies)
                {
                    if (targetParameterExternalLinkedParameter.InstanceKey == sourceTemplate.InstanceId && targetParameterExternalLinkedParameter.FullPath == sourceParameter.FullPath)
                    {
                        targetParameterExternalLinkedParameter.Value = sourceParameter.GetStringValue();
                        break;
                    }
                }
                // The value is written into the target's solver even when no back-reference
                // matched above, as the source's string value together with the source's Type.
                externalProductInstance.SolverInstance.SetParameterValue(targetParameter.FullPath, sourceParameter.GetStringValue(), sourceParameter.Type);
                // Contains keeps each changed instance in the list only once, however many links
                // into it are set.
                if(!ModifiedInstances.Contains(externalProductInstance))
                    ModifiedInstances.Add(externalProductInstance);
            }
        }

        /// <summary>
        /// Refreshes the snapshot held on the other side of a role link, then has the target role's
        /// implicit elements updated. A path that does not resolve to a Role gives null and nothing
        /// is changed.
        /// </summary>
        public void SetExternalLinkedRoleImplicitValues(Role sourceRole, ExternalLinkedRole externalLinkedRole)
        {
            var externalProductInstance = SvcExecutionContext.Current.DataProvider.Open<Instance>(externalLinkedRole.InstanceId);
            var targetRole = externalProductInstance.SolverInstance.GetObject<Role>(externalLinkedRole.FullPath);
            var sourceTemplate = (Template)sourceRole.RootParent;
            if (targetRole != null)
            {
                // Only the first back-link matching the source template's InstanceId and the
                // source role's path gets the new flags, identifiers and description.
                foreach (var targetRoleExternalLinkedRole in targetRole.ExternalLinkedRoles)
                {
                    if (targetRoleExternalLinkedRole.InstanceId == sourceTemplate.InstanceId && targetRoleExternalLinkedRole.FullPath == sourceRole.FullPath)
                    {
                        targetRoleExternalLinkedRole.IsEnabled = sourceRole.IsEnabled;
                        targetRoleExternalLinkedRole.IsInternallyConnected = sourceRole.IsInternallyConnected;
                        targetRoleExternalLinkedRole.InstanceIdentifier = sourceTemplate.Identifier;
                        targetRoleExternalLinkedRole.TemplateIdentifier = sourceTemplate.TemplateIdentifier;
                        targetRoleExternalLinkedRole.InstanceDescription = sourceTemplate.GetParameterValue("$Description");
                        break;
                    }
                }
                // This runs after the snapshot fields are refreshed, and it also runs when no
                // matching back-link was found.
                Interface.UpdateRoleImplicitElements(targetRole);
                // As in the parameter setter, the instance is recorded at most once.
                if (!ModifiedInstances.Contains(externalProductInstance))
                    ModifiedInstances.Add(externalProductInstance);
            }
        }

        /// <summary>
        /// Gives the FullPath of the instance's parent, or null for an instance that has no parent.
        /// </summary>
        public string GetFolderHierarchy(long instanceId)
        {
            var product = SvcExecutionContext.Current.DataProvider.Open<Instance>(instanceId);
            if (product.Parent == null) return null;
            return product.Parent.FullPath;
        }
        #endregion
    }
}
