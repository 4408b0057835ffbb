/*
 * Links producer and consumer roles of matching interface templates and keeps their parameters and
 * connection details in step. CanCreateLink checks a pair and its nested roles. CreateLink then
 * stores the link, either in both roles' internal lists or through the solver for cross-instance
 * links. It recurses into nested roles matched by identifier and binds parameters using the
 * subclass's BuildDependency map. RemoveLink undoes those steps. UpdateRoleImplicitElements
 * recomputes a role's connected flag and partner identity, then walks up ExtendedRootRoles so that
 * roles joined through LinkExtendedInterfaces follow the change.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Subclasses supply the template metadata and BuildDependency. The link logic is static, while
    /// the binding methods run on role.Interface.
    /// </summary>
    public abstract class Interface
    {
        public abstract long TemplateId { get; }

        public abstract string TemplateIdentifier { get; }

        public abstract string TemplateVersion { get; }

        public abstract string TemplateType { get; }

        public abstract string TemplateDescription { get; }

        public abstract InterfaceType Type { get; }

        #region Connections...

        /// <summary>
        /// Returns false with a message at the first rule that fails. The rules are: same interface
        /// class with opposite role types; equal template versions; for a new link, no duplicate
        /// and free capacity on both sides; both roles enabled when they sit under different
        /// instances; and, last, the same rules for every nested role matched by identifier.
        /// Passing newLink false skips the duplicate and capacity checks.
        /// </summary>
        public static bool CanCreateLink(Role role, Role oppositeRole, out string errorMsg, bool newLink = true)
        {
            errorMsg = string.Empty;

            if (role.Interface.GetType() != oppositeRole.Interface.GetType() || role.RoleType == oppositeRole.RoleType)
            {
                errorMsg = "interfaces are not compatible.";
                return false;
            }
            if (role.TemplateVersion != oppositeRole.TemplateVersion)
            {
                errorMsg = "Interface versions do not match.";
                return false;
            }
            if (newLink)
            {
                // Duplicate check: role allows one link and the opposite role already holds
                // exactly one, so that single link is read from whichever list holds it and
                // compared by FullPath.
                if (role.Cardinality == 1 && role.Cardinality == oppositeRole.InternalLinkedRoles.Count + oppositeRole.ExternalLinkedRoles.Count)
                {
                    var id = oppositeRole.InternalLinkedRoles.Count == 1 ? oppositeRole.InternalLinkedRoles[0].FullPath : oppositeRole.ExternalLinkedRoles[0].FullPath;
                    if (role.FullPath == id)
                    {
                        errorMsg = "Link already exists.";
                        return false;
                    }
                }
                if (oppositeRole.Cardinality == 1 && oppositeRole.Cardinality == role.InternalLinkedRoles.Count + role.ExternalLinkedRoles.Count)
                {
                    var id = role.InternalLinkedRoles.Count == 1 ? role.InternalLinkedRoles[0].FullPath : role.ExternalLinkedRoles[0].FullPath;
                    if (oppositeRole.FullPath == id)
                    {
                        errorMsg = "Link already exists.";
                        return false;
                    }
                }

                // Capacity compares each role's cardinality with the other role's current link
                // count. For example, role.Cardinality 2 against an opposite role holding 2 links
                // fails, while 1 link passes.
                if (role.Cardinality <= oppositeRole.InternalLinkedRoles.Count + oppositeRole.ExternalLinkedRoles.Count)
                {
                    errorMsg = "Cardinality rule is violated.";
                    return false;
                }
                if (oppositeRole.Cardinality <= role.InternalLinkedRoles.Count + role.ExternalLinkedRoles.Count)
                {
                    errorMsg = "Cardinality rule is violated.";
                    return false;
                }
            }

            var root1 = (Template)role.RootParent;
            var root2 = (Template)oppositeRole.RootParent;
            // Roles under the same template instance may be linked while disabled; only
            // cross-instance links need both roles enabled.
            if (root1.InstanceId != root2.InstanceId)
            {
                if (!role.IsEnabled || !oppositeRole.IsEnabled)
                {
                    errorMsg = "One or both interfaces are disabled.";
                    return false;
                }
            }

            // The nested role's failure message comes back through errorMsg. An opposite nested
            // role is found by Identifier.
            foreach (var nestedRole in role.Objects.OfType<Role>())
            {
                var correspondingRole = oppositeRole.Objects.OfType<Role>().FirstOrDefault(r => r.Identifier == nestedRole.Identifier);

                if (!CanCreateLink(nestedRole, correspondingRole, out errorMsg, newLink))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The link is made only when CanCreateLink passes with newLink true; otherwise nothing
        /// changes and errorMsg holds the reason.
        /// </summary>
        public static bool CreateLink(Role role, Role oppositeRole, out string errorMsg)
        {
            if (!CanCreateLink(role, oppositeRole, out errorMsg))
            {
                return false;
            }

            CreateLinkForRoles(role, oppositeRole);
            return true;
        }

        public static bool CreateLink(Role role, Role oppositeRole)
        {
            string dummy;
            return CreateLink(role, oppositeRole, out dummy);
        }

        /// <summary>
        /// Re-checks an existing link with the same type and version rules as CanCreateLink, but
        /// uses strict less-than on cardinality, so a role filled exactly to its cardinality still
        /// counts as valid. Enabled state and nested roles are not checked.
        /// </summary>
        public static bool IsLinkValid(Role role, Role oppositeRole)
        {
            if (role.Interface.GetType() != oppositeRole.Interface.GetType() || role.RoleType == oppositeRole.RoleType)
            {
                return false;
            }
            if (role.TemplateVersion != oppositeRole.TemplateVersion)
            {
                return false;
            }
            if (role.Cardinality < oppositeRole.InternalLinkedRoles.Count + oppositeRole.ExternalLinkedRoles.Count)
            {
                return false;
            }
            if (oppositeRole.Cardinality < role.InternalLinkedRoles.Count + role.ExternalLinkedRoles.Count)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Makes target an extension of source. Source keeps target in ExtendedRoles and target
        /// keeps source in ExtendedRootRoles, which UpdateRoleImplicitElements follows to refresh
        /// source after target changes. Target's SetExplodedOrInternallyConnected receives
        /// source.IsEnabled.
        /// </summary>
        public static void LinkExtendedInterfaces(Role source, Role target)
        {
            source.ExtendedRoles.Add(target);
            target.SetExplodedOrInternallyConnected(source.IsEnabled);
            target.ExtendedRootRoles.Add(source);

            foreach (var parameter in source.Parameters)
            {
                var correspondingParameter = target.Parameters.FirstOrDefault(p => p.Identifier == parameter.Identifier);
                // Parameters are paired by Identifier; implicit parameters and parameters without
                // a counterpart are skipped.
                if (correspondingParameter != null && !(parameter is ImplicitParameter))
                {
                    var interfaceParameter = parameter as InterfaceParameter;
                    if (interfaceParameter != null)
                    {
                        // An In parameter registers the target parameter as its dependency and an
                        // Out parameter registers it as a dependent; any other direction adds
                        // neither.
                        switch (interfaceParameter.Direction)
                        {
                            case DirectionType.In:
                                parameter.AddDependency(correspondingParameter);
                                break;
                            case DirectionType.Out:
                                parameter.AddDependent(correspondingParameter);
                                break;
                        }
                    }
                }
            }

            // Nested roles are paired by Identifier and extended the same way, recursively.
            foreach (var nestedRole in source.Objects.OfType<Role>())
            {
                var correspondingNestedRole = target.Objects.OfType<Role>().FirstOrDefault(r => r.Identifier == nestedRole.Identifier);
                LinkExtendedInterfaces(nestedRole, correspondingNestedRole);
            }
        }

        /// <summary>
        /// This undoes CreateLinkForRoles. Same-instance and equipment links are removed from both
        /// internal lists, while other cross-instance links go through the solver. Nested roles are then unlinked,
        /// the connection info is refreshed, and the bound values are cleared.
        /// </summary>
        public static void RemoveLink(Role role, Role oppositeRole)
        {
            // This also ends the recursion when a nested role has no counterpart in the opposite
            // role.
            if (role == null || oppositeRole == null)
            {
                return;
            }
            var root1 = (Template)role.RootParent;
            var root2 = (Template)oppositeRole.RootParent;
            // Mirrors the branch in CreateLinkForRoles, so the link is removed from the same place
            // it was stored.
            if (role.Type == InterfaceType.Equipment || root1.InstanceId == root2.InstanceId)
            {
                role.InternalLinkedRoles.Remove(oppositeRole);
                oppositeRole.InternalLinkedRoles.Remove(role);
            }
            else
            {
                (root1 ?? root2).Solver.RemoveExternalLinkedRole(role, oppositeRole);
            }

            foreach (var nestedRole in role.Objects.OfType<Role>())
            {
                var correspondingNestedRole = oppositeRole.Objects.OfType<Role>().FirstOrDefault(r => r.Identifier == nestedRole.Identifier);
                RemoveLink(nestedRole, correspondingNestedRole);
            }

            UpdateRoleImplicitElements(role);
            UpdateRoleImplicitElements(oppositeRole);

            (role ?? oppositeRole).Interface.RemoveInterfaceElementBindings(role, oppositeRole);
        }

        /// <summary>
        /// Recomputes IsConnected and the connected instance identifier, template identifier and
        /// description; a disabled role ends up unconnected. A top-level role first looks for an
        /// enabled external link. If that did not settle it, an exploded role is connected to its
        /// own root. Otherwise a connected extended role decides, and after that the first enabled
        /// internal link.
        /// </summary>
        public static void UpdateRoleImplicitElements(Role role)
        {
            var connected = false;
            var instanceId = (string)null;
            var templateId = (string)null;
            var instanceDesc = (string)null;
            var check = true;

            if (role.IsEnabled)
            {
                if (role.IsTopLevelInterface)
                {
                    connected = GetLinkedRole(role, ref instanceId, ref templateId, ref instanceDesc, ref check);
                }

                if (check)
                {
                    if (role.IsExploded)
                    {
                        connected = true;
                        var root = role.RootParent;
                        instanceId = root.Identifier;
                        templateId = root.TemplateIdentifier;
                        var value = root.GetParameterValue("$InstanceDesc");
                        if (value != null)
                        {
                            instanceDesc = value;
                        }
                    }
                    else
                    {
                        var list = new List<Role>();
                        list.AddRange(role.ExtendedRoles);
                        instanceId = GetExternalRole(list, instanceId, ref templateId, ref instanceDesc, ref connected, ref check);
                        if (check)
                        {
                            connected = GetInternallyRole(role, connected, ref instanceId, ref templateId, ref instanceDesc);
                        }
                    }
                }
            }

            role.IsConnected = connected;
            // Identity values picked up along the way are dropped unless some source marked the
            // role connected, so an unconnected role never reports a partner.
            if (!connected)
            {
                instanceId = null;
                templateId = null;
                instanceDesc = null;
            }
            role.ConnectedInstanceIdentifier = instanceId;
            role.ConnectedTemplateIdentifier = templateId;
            role.ConnectedInstanceDescription = instanceDesc;

            // Inputless transformation parameters are reset every time the connection state is
            // recomputed.
            UpdateInputlessTransformationParameters(role);

            // Roles extending this one read its state in GetExternalRole, so they are recomputed
            // next, on up the chain.
            var rootRoles = new List<Role>();
            rootRoles.AddRange(role.ExtendedRootRoles);
            foreach (var extendedRole in rootRoles)
            {
                UpdateRoleImplicitElements(extendedRole);
            }
        }

        /// <summary>
        /// Copies each non-null connection value from the extended roles in order, with later ones
        /// overwriting earlier ones. It stops at the first connected role, setting isConnected and
        /// clearing check. instanceId is passed by value and returned. For example, an unconnected
        /// first role with instance A followed by a connected second role with B yields B and ends
        /// the search.
        /// </summary>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.")]
        private static string GetExternalRole(List<Role> roles, string instanceId, ref string templateId, ref string instanceDesc, ref bool isConnected, ref bool check)
        {
            foreach (var extendedRole in roles)
            {
                var id = extendedRole.ConnectedInstanceIdentifier;
                if (id != null)
                {
                    instanceId = id;
                }
                id = extendedRole.ConnectedTemplateIdentifier;
                if (id != null)
                {
                    templateId = id;
                }
                id = extendedRole.ConnectedInstanceDescription;
                if (id != null)
                {
                    instanceDesc = id;
                }
                if (extendedRole.IsConnected)
                {
                    isConnected = true;
                    check = false;
                    break;
                }
            }
            return instanceId;
        }

        /// <summary>
        /// Only the first enabled internal link is used. It counts as connected when it is not
        /// nested, or when it is nested and internally connected. Identity comes from its root
        /// Template and that template's $InstanceDesc parameter. A root that is not a Template
        /// leaves the identity unchanged, and a null description leaves instanceDesc as it was.
        /// </summary>
        private static bool GetInternallyRole(Role role, bool isConnected, ref string instanceId, ref string templateId, ref string instanceDesc)
        {
            foreach (var linkedRole in role.InternalLinkedRoles)
            {
                if (linkedRole.IsEnabled)
                {
                    if (!linkedRole.IsNestedInterface || (linkedRole.IsNestedInterface && linkedRole.IsInternallyConnected))
                    {
                        isConnected = true;
                    }
                    var linkedParent = linkedRole.RootParent as Template;
                    if (linkedParent == null)
                    {
                        break;
                    }
                    instanceId = linkedParent.Identifier;
                    templateId = linkedParent.TemplateIdentifier;
                    var value = linkedParent.GetParameterValue("$InstanceDesc");
                    if (value == null)
                    {
                        break;
                    }
                    instanceDesc = value;
                    break;
                }
            }
            return isConnected;
        }

        /// <summary>
        /// Uses the first enabled external link and clears check even when that link does not count
        /// as connected, so a top-level role then skips the exploded, extended and internal
        /// sources. Here the nested test is on role itself, unlike GetInternallyRole, which tests
        /// the linked role.
        /// </summary>
        private static bool GetLinkedRole(Role role, ref string instanceId, ref string templateId, ref string instanceDesc, ref bool check)
        {
            var isConnected = false;
            foreach (var linkedRole in role.ExternalLinkedRoles)
            {
                if (linkedRole.IsEnabled)
                {
                    if (!role.IsNestedInterface || (role.IsNestedInterface && linkedRole.IsInternallyConnected))
                    {
                        isConnected = true;
                    }
                    instanceId = linkedRole.InstanceIdentifier;
                    templateId = linkedRole.TemplateIdentifier;
                    instanceDesc = linkedRole.InstanceDescription;
                    check = false;
                    break;
                }
            }
            return isConnected;
        }

        #endregion

        #region Interface element bindings...
        /// <summary>
        /// Binds each key parameter of BuildDependency's map to its value parameter, as an external
        /// dependent across different parents and as an ordinary dependent otherwise. With execute,
        /// each value parameter immediately takes its key parameter's current value.
        /// </summary>
        public void CreateInterfaceElementBindings(Role role, Role oppositeRole, bool differentParent, bool execute)
        {
            Role roleA;
            Role roleB;
            FindRoles(role, oppositeRole, out roleA, out roleB);

            var dependency = BuildDependency(roleA, roleB);

            // The foreach casts every key to InterfaceParameter, so BuildDependency must return
            // InterfaceParameter keys.
            foreach (InterfaceParameter sourceParameter in dependency.Keys)
            {
                var targetParameter = dependency[sourceParameter];
                if (differentParent)
                {
                    sourceParameter.AddExternalDependent(targetParameter);
                }
                else
                {
                    sourceParameter.AddDependent(targetParameter);
                }
            }

            if (execute)
            {
                foreach (var pair in dependency)
                {
                    pair.Value.SetValue(pair.Key);
                }
            }
        }

        public void RemoveInterfaceElementBindings(Role role, Role oppositeRole)
        {
            Role roleA;
            Role roleB;
            FindRoles(role, oppositeRole, out roleA, out roleB);

            var dependency = BuildDependency(roleA, roleB);

            // Only external dependents are removed here; the target parameters are then reset to
            // null.
            foreach (InterfaceParameter parameter in dependency.Keys)
            {
                parameter.RemoveExternalDependent(dependency[parameter]);
            }

            foreach (var pair in dependency)
            {
                // The cast picks the string overload of SetValue rather than the parameter
                // overload used when binding.
                pair.Value.SetValue((string)null);
            }
        }

        /// <summary>
        /// Maps source parameters to target parameters for a link; it receives the roles in the
        /// order produced by FindRoles.
        /// </summary>
        protected abstract Dictionary<Parameter, Parameter> BuildDependency(Role roleA, Role roleB);

        private static void FindRoles(Role role, Role oppositeRole, out Role roleA, out Role roleB)
        {
            // When one role is the producer and the other the consumer, roleA is the producer and
            // roleB the consumer, whatever the argument order.
            roleA = role.RoleType == RoleType.Producer ? role : oppositeRole;
            roleB = role.RoleType == RoleType.Consumer ? role : oppositeRole;
        }

        private static void CreateLinkForRoles(Role role, Role oppositeRole)
        {
            var root1 = (Template)role.RootParent;
            var root2 = (Template)oppositeRole.RootParent;

            // Equipment interfaces link internally even across instances and always get ordinary
            // dependents, never external ones.
            var nestedInterface = role.Type == InterfaceType.Equipment;
            var differentParent = root1.InstanceId != root2.InstanceId;

            if (nestedInterface || !differentParent)
            {
                role.InternalLinkedRoles.Add(oppositeRole);
                oppositeRole.InternalLinkedRoles.Add(role);
            }
            else
            {
                // RemoveLink reaches the same solver through root1 ?? root2.
                root1.Solver.CreateExternalLinkedRole(role, oppositeRole);
            }

            // Nested roles are linked and bound through this same method before this role's own
            // bindings are made.
            foreach (var nestedRole in role.Objects.OfType<Role>())
            {
                var correspondingNestedRole = oppositeRole.Objects.OfType<Role>().FirstOrDefault(r => r.Identifier == nestedRole.Identifier);
                CreateLinkForRoles(nestedRole, correspondingNestedRole);
            }

            // Implicit connection details are refreshed only for cross-instance links, and only
            // after the nested links exist.
            if (differentParent)
            {
                UpdateRoleImplicitElements(role);
                UpdateRoleImplicitElements(oppositeRole);
            }

            // Values are copied across at once only for cross-instance links.
            role.Interface.CreateInterfaceElementBindings(role, oppositeRole, !nestedInterface && differentParent, differentParent);
        }

        /// <summary>
        /// Resets to null every interface parameter whose transformation type is
        /// InputlessInterface.
        /// </summary>
        private static void UpdateInputlessTransformationParameters(Role role)
        {
            foreach (var parameter in role.Parameters.OfType<InterfaceParameter>().Where(p => p.TransformationType == TransformationType.InputlessInterface))
            {
                parameter.SetValue((string)null);
            }
        }

        #endregion
    }
}
