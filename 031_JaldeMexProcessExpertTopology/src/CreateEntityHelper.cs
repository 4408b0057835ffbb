/*
 * Extension on NodeEntity that picks one Template matching an attribute identifier and value,
 * asking the client to choose when more than one exists. Templates are sorted by Version in
 * descending order, so the newest is both the preselected default and the fallback; the return
 * value tells the caller whether to go on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology.Commands;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Topology
{
    public static class CreateEntityHelper
    {
        public static bool GetTemplates(this NodeEntity entity, string attributeIdentifier, string attributeValue, out Template template)
        {    
            var templates =  Domain.GetTemplatesFromAttribute(attributeIdentifier, attributeValue).OrderByDescending(temp => temp.Version).ToList();

            if(templates.Count > 1)
            {
                // The dialog gets one entry keyed by the attribute value, with all templates
                // listed and the newest preselected; for example, versions 1, 3 and 2 are offered
                // as 3, 2, 1 with 3 chosen.
                var templateSelectionList = new List<TemplateSelection>
                                                {
                                                    new TemplateSelection
                                                    {
                                                        PartNo = attributeValue,
                                                        Templates = templates,
                                                        SelectedTemplate = templates.FirstOrDefault()
                                                    }
                                                };

                var templateSelectionDialog = new TemplateSelectionFeedback(entity, templateSelectionList);

                var templateSelectionFeedback = (TemplateSelectionReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(templateSelectionDialog);
                if (templateSelectionFeedback.Confirmed)
                {
                    var conflictTemplateItem = templateSelectionFeedback.SelectedItems.FirstOrDefault();
                    if (conflictTemplateItem != null)
                    {
                        // The reply is matched back to the loaded list by identifier and version,
                        // so the returned template is always an item of templates.
                        foreach (var item in templates.Where(temp => temp.Identifier == conflictTemplateItem.SelectedTemplate.Identifier
                            && temp.Version == conflictTemplateItem.SelectedTemplate.Version))
                        {
                            template = item;
                            return templateSelectionFeedback.Confirmed;
                        }
                    }
                }

                // A cancelled dialog, an empty reply or an unmatched choice falls back to the
                // newest template; only a cancel makes the result false.
                template = templates.FirstOrDefault();

                return templateSelectionFeedback.Confirmed;
            }

            // With zero or one template no dialog is shown: template is that one or null, and the
            // result is true.
            template = templates.FirstOrDefault();
            return true;
        }
    }                
}
