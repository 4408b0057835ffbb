/*
 * Imports templates from the Templatization subfolder. It first copies ShortCircuitTemplates.xml
 * into the global data directory. Then it deserializes every GUID-named part not already stored,
 * files each template under folders built from its Path and commits part by part. A failing part
 * is cleared and logged, and the import continues. Finally it publishes a TemplateCreatedEvent
 * with all collected templates and a CompileTemplateEvent, then commits once more.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Events;

namespace JaldeMex.ProcessExpert.Migration
{
    public class MigrateTemplates : Migrate
    {
        #region Overrides of Command

        public override bool Execute(string[] args)
        {
            Measure("Global Template Library", () => Internalize(args));
            return true;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate templates");
        }
        #endregion

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required as part of global exception handling strategy")]
        public static void Internalize(string[] arguments)
        {
            var repository = Path.Combine(arguments[0], "Templatization");

            if (!Directory.Exists(repository))
                return;

            CopyShortCircuitTemplateFile(repository);

            var context = (Context) SvcExecutionContext.Current.DataProvider;
            var templates = new List<BaseTemplate>();
            
            using (var formatter = new Formatter(repository))
            {
                // The handler runs for each object the formatter deserializes. Filing and
                // collecting therefore happen during Deserialize, before the commit that follows
                // it.
                formatter.Deserialized += (sender, e) =>
                {
                    var template = (BaseTemplate) e;

                    var composite = template as Composite;
                    if (composite != null)
                        composite.ReorderDeferredColumns();

                    Group folder = Root.GetOrCreateRoot();
                    var path = template.Path ?? string.Empty;
                    // The first path segment is dropped and "/" becomes "_". Path "Lib\Pumps\A/B"
                    // gives the folders "Pumps" then "A_B", while a null or one-segment Path
                    // leaves the template at the root.
                    var tokens = path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(t => t.Replace("/", "_"));
                    foreach (var token in tokens)
                    {
                        var next = folder.Children.OfType<Group>().FirstOrDefault(f => f.Identifier == token);
                        if (next == null)
                            next = folder.CreateFolder(token);
                        folder = next;
                    }
                    folder.CreateReference(template);
                    templates.Add(template);
                    SvcExecutionContext.Current.ServiceHub.Logger.Trace("Processed: {0} v{1}", template.Identifier, template.Version);
                };

                foreach (var part in formatter.Parts())
                {
                    // Part names that are not GUIDs are skipped rather than failing.
                    if (!Guid.TryParse(part, out Guid signature))
                        continue;
                    // Signatures already stored are skipped, so rerunning the import does not
                    // import them again.
                    if (context.Any<BaseTemplate>("Signature = ?", signature))
                        continue;

                    try
                    {
                        formatter.Deserialize(part);
                        context.CommitAndClear();
                    }
                    catch (Exception exception)
                    {
                        // The context is cleared and the error is logged with the part name. The
                        // loop then continues with the next part.
                        context.Clear();
                        SvcExecutionContext.Current.ServiceHub.Logger.Error("Error: {0} {1}", part, exception.Message);
                    }
                }
            }

            // These events are published whenever the folder exists, even if no part was imported
            // and the list is empty; the final commit follows them.
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(context, new TemplateCreatedEvent(templates, TemplateAction.Import));
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(context, new CompileTemplateEvent());
            context.CommitAndClear();
        }

        private static void CopyShortCircuitTemplateFile(string path)
        {
            var source = Path.Combine(path, "ShortCircuitTemplates.xml");
            if (File.Exists(source))
            {
                // The file goes to the Library folder of the Global data directory, which is
                // created if missing. Any copy already there is overwritten.
                var temporary = Path.Combine(SvcExecutionContext.Current.DataProvider.Directory("Global"), "Library");
                Directory.CreateDirectory(temporary);
                var destination = Path.Combine(temporary, "ShortCircuitTemplates.xml");
                File.Copy(source, destination, true);
            }
        }
    }
}
