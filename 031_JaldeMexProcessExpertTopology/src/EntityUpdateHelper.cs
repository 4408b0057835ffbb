/*
 * Helpers for templatized topology entities: one applies a parameter edit to an entity's reference
 * instance inside a transaction record and then sends a property-change notification with
 * invariant-culture old and new values. Another copies the implicit name, description and area
 * parameters onto the entity, and the extension methods swap the entity's template or report
 * whether a newer template version exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.ObjectModel;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Topology.Commands.Arguments;
using Template = JaldeMex.ProcessExpert.Templatization.Template;
using Utils = JaldeMex.ProcessExpert.Solver.Utils;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Provides methods for requests related to topological entities.
    /// </summary>
    public static class EntityUpdateHelper
    {
        /// <summary>
        /// Updates the specified templatized topology entity based on update args.
        /// </summary>
        /// <param name="topologyEntity">The object model entity.</param>
        /// <param name="argument">Argument details.</param>
        /// <param name="entityTypeName">The entity type name.</param>
        public static void UpdateTemplatizedTopologyEntity(ITemplatizedTopologyEntity topologyEntity, UpdateArgs argument, string entityTypeName)
        {
            // Only the literal "Expression" triggers an update; any other value returns without
            // doing anything.
            if (argument.Expression == "Expression")
            {
                // A null NewValue stays null; otherwise the string is trimmed, so " 5 " is stored
                // as "5".
                string newvalue = argument.NewValue != null ? argument.NewValue.ToString().Trim() : null;

                // Only UpdateParameterArgs is handled; any other argument type falls through
                // silently.
                switch (argument)
                {
                    case UpdateParameterArgs payload:
                        // Complete is set only after the parameter is configured and the
                        // notification sent, so if any of those steps throws it stays false.
                        using (TransactionRecord tr = new TransactionRecord("Update", topologyEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", topologyEntity.EntityType)
                            , topologyEntity.EntityType))
                        {
                            // This one path serves as the parameter lookup key, the configuration
                            // target and the notification attribute.
                            string valueIncludingPath = Utils.BuildIncludePath(payload.Path, payload.ParameterName);
                            // The old value has to be read before ConfigureInstanceParameter runs,
                            // or it would already hold the new value.
                            string oldvalue = topologyEntity.ReferenceInstance.GetParameterValue(valueIncludingPath);
                            // The result is null when no exposed parameter has this full path, and
                            // it is passed on to the conversions unchanged.
                            InstanceParameter instanceParameter = topologyEntity.ReferenceInstance.ExposedParameters.FirstOrDefault(param => param.FullPath == valueIncludingPath);
                            topologyEntity.ConfigureInstanceParameter(valueIncludingPath, newvalue);
                            // The conversion runs after configuration, so the instance gets the
                            // trimmed value as supplied, while the notification carries the
                            // invariant-culture form of both values.
                            newvalue = Instantiation.Domain.ConvertFromPlatformToInvariantCultureFormat(instanceParameter, newvalue);
                            oldvalue = Instantiation.Domain.ConvertFromPlatformToInvariantCultureFormat(instanceParameter, oldvalue);
                            NotificationHelper.SendPropertyChangeNotificationWithAttribute(new ActionData()
                            {
                                Entity = topologyEntity.FullPath,
                                EntityType = entityTypeName,
                                OldValue = oldvalue,
                                NewValue = newvalue,
                                Attribute = valueIncludingPath
                            }, topologyEntity.Identifier);
                            tr.Complete = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the implicit parameter updated.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <param name="value">The value.</param>
        public static void OnImplicitParameterUpdated(dynamic entity, string parameterFullPath, string value)
        {
            // entity is dynamic, so these assignments bind at run time; paths not listed here are
            // ignored.
            switch (parameterFullPath)
            {
                case "$Name":
                    // The identifier comes from the reference instance rather than from value.
                    entity.Identifier = entity.ReferenceInstance.Identifier;
                    break;
                case "$Description":
                    entity.Description = value;
                    break;
                case "$Area":
                    entity.Area = value;
                    break;
            }
        }

        #region Helper methods.
        /// <summary>
        /// Updates the template.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <param name="templateVersion">The template version.</param>
        /// <param name="postUpdateHandler">The post update handler.</param>
        /// <returns></returns>
        public static IList<InterfaceLink> UpdateTemplate(this ITemplatizedTopologyEntity entity, string templateIdentifier, string templateVersion, Action postUpdateHandler)
        {
            IList<InterfaceLink> interfaceLinks = new List<InterfaceLink>();
            // Without a reference instance, the method returns the empty list and the handler is
            // not called.
            if (entity.ReferenceInstance != null)
            {
                // Version.Parse throws on a null or malformed version string before any template
                // lookup happens.
                Template template = Templatization.Domain.GetTemplate(templateIdentifier, Version.Parse(templateVersion));
                if (template == null)
                {
                    throw new TemplateNotFoundException(string.Format(CultureInfo.InvariantCulture, "{0} is not updated - template ({1}[{2}]) does not exist.", entity, templateIdentifier, templateVersion));
                }

                // The comparison uses object identity: if the resolved template is the same object
                // as the current one, no update runs, the handler is skipped and an empty list is
                // returned.
                if (!ReferenceEquals(template, entity.ReferenceInstance.Template))
                {
                    // interfaceLinks is passed out, so the instance gives the list that is returned.
                    entity.ReferenceInstance.UpdateTemplate(template.Identifier, template.Version.ToString(), out interfaceLinks);
                    if (postUpdateHandler != null)
                    {
                        postUpdateHandler();
                    }
                }
            }

            return interfaceLinks;
        }

        /// <summary>
        /// Determines whether [has new template version] [the specified entity].
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns></returns>
        public static bool HasNewTemplateVersion(this ITemplatizedTopologyEntity entity)
        {
            TopologyInstance topologyInstance = entity.ReferenceInstance;
            // The result is true only when the latest version is strictly greater: latest 1.2
            // against current 1.1 gives true, equal versions give false, and a missing reference
            // instance gives false.
            if (topologyInstance != null && Templatization.Domain.GetLatestTemplate(topologyInstance.TemplateIdentifier).Version > topologyInstance.Template.Version)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
