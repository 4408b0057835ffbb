/*
 * Handles each TemplateCreatedEvent from a Version source by adding an item name pin to imported
 * templates.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.Templatization.Events;
using System;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    public static class DomainHandler
    {
        [Subscribe(Source = typeof(Version), Message = typeof(TemplateCreatedEvent))]
        public static void UpdateTemplatesAfterImport(Version domainVersion, TemplateCreatedEvent importedTemplates)
        {
            // Both parameters go unused, since the helper takes no arguments.
            VjcHelper.AddItemNamePinToImportedTemplates();
        }
    }
}
