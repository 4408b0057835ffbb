using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Template Resolvers.
    /// </summary>
    public static class TopologyTemplateManager
    {
        /// <summary>
        /// Gets the templates from attribute.
        /// </summary>
        /// <param name="hardwareReferenceNo">The attribute value.</param>
        /// <returns>Hardware template resolved.</returns>
        public static IList<Template> GetHardwareTemplates(string hardwareReferenceNo)
        {
            // The match is on the "Hardware Reference" template attribute; the result is
            // materialized into a list, so it may be empty but the call never returns a lazy
            // query.
            return Domain.GetTemplatesFromAttribute("Hardware Reference", hardwareReferenceNo).ToList();
        }

        /// <summary>
        /// Gets the templates from network attribute.
        /// </summary>
        /// <param name="hardwareReferenceNo">The attribute value.</param>
        /// <returns>Network templates.</returns>
        public static IList<Template> GetNetworkTemplates(string hardwareReferenceNo)
        {
            // Despite the parameter name, the value is matched against the "Network Type"
            // attribute.
            return Domain.GetTemplatesFromAttribute("Network Type", hardwareReferenceNo).ToList();
        }

        /// <summary>
        /// Gets the unknown module template.
        /// </summary>
        /// <returns>$UnknownModule template.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Supression is OK here")]
        public static Template GetUnknownModuleTemplate()
        {
            // Returns null when no "$UnknownModule" template exists.
            return Domain.GetTemplates("$UnknownModule").FirstOrDefault();
        }

        /// <summary>
        /// Gets the templates from attribute.
        /// </summary>
        /// <param name="attributeValue">The attribute value.</param>
        /// <param name="returnUnknown">if set to <c>true</c> [return unknown].</param>
        /// <returns>Hardware templates.</returns>
        public static IList<Template> GetHardwareTemplates(string attributeValue, bool returnUnknown)
        {
            var templates = TopologyTemplateManager.GetHardwareTemplates(attributeValue);
            // The fallback applies only when the caller asks for it and nothing matched. If no
            // unknown-module template exists, the list holds a single null entry.
            if (returnUnknown && templates.Count == 0)
            {
                templates = new List<Template> { GetUnknownModuleTemplate() };
            }

            return templates;
        }
    }
}
