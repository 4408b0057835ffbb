/*
 * Imports content parts from the Repository subfolder, skipping stream parts and any signature
 * already stored. Each GlobalContent is filed under its templatization hierarchy in the global or
 * local root. As a command, the Local property picks the root. MigrateSystems calls Internalize
 * with local set to true.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Migration
{
    public class MigrateRepository : Migrate
    {
        #region Overrides of Command

        public bool Local { get; set; }

        /// <summary>
        /// Without an argument the command works in global scope.
        /// </summary>
        public MigrateRepository() : this(false)
        {            
        }
        
        /// <summary>
        /// Initializes a new instance of the MigrateRepository class.
        /// </summary>
        public MigrateRepository(bool local)
        {
            Local = local;
        }

        public override bool Execute(string[] args)
        {
            Measure("Repository", () => Internalize(Local, args));
            return true;
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Migrate repository");
        }
        #endregion

        public static void Internalize(bool local, string[] arguments)
        {
            var repository = Path.Combine(arguments[0], "Repository");

            if (!Directory.Exists(repository))
                return;

            // Only the exact string "-fast" as the second argument counts; fast mode sets the
            // formatter's "vm" value to false.
            var fast = arguments.Length > 1 && arguments[1] == "-fast";

            var context = (Context) SvcExecutionContext.Current.DataProvider;
            var root = DomainRoot.GetRoot(local ? Scope.Local : Scope.Global);

            using (var formatter = new Formatter(repository))
            {
                formatter.SetValue("vm", !fast);

                // Every part name without "Stream" must be a GUID, since Guid.Parse throws on
                // anything else. The filter runs lazily, so each signature lookup sees the parts
                // already committed before it.
                foreach (var part in formatter.Parts().Where(p => !p.Contains("Stream") && !context.Any<GlobalContent>("Signature = ?", Guid.Parse(p))))
                {
                    var content = (Content) formatter.Deserialize(part);

                    // Content that is not GlobalContent is still deserialized and committed, but
                    // it is not added to any hierarchy.
                    if (content is GlobalContent)
                    {
                        var hierarchy = DomainRoot.GetBaseHierarchy("Templatization", content.GetType());
                        root.CreateHierarchy(hierarchy).Add(content);
                    }

                    SvcExecutionContext.Current.ServiceHub.Logger.Trace("Processed: {0} v{1}", content.Identifier, content.Version);

                    context.CommitAndClear();
                }
            }
        }
    }
}
