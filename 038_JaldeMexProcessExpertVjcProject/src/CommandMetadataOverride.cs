/*
 * Reacts to the command factory's metadata-override message by placing the Generate command
 * registered under Tags in the Home category at display order 2.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.CommandsCore;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public static class CommandMetadataOverride
    {
        /// <summary>
        /// The message argument is never read; only the factory that raised it is used, and the
        /// parameter stays so the signature matches the subscriber shape.
        /// </summary>
        [Subscribe(Source = typeof(ICommandFactory), Message = typeof(ApplyCommandMetadataOverrides))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        public static void OnApplyMetadataOverrides(ICommandFactory factory, ApplyCommandMetadataOverrides notification)
        {
            var generateProject = new CommandMetadata { DisplayCategory = CommandCategory.Home, DisplayOrder = 2 };
            factory.OverrideMetadata(typeof(Tags), typeof(Generate), generateProject);
        }
    }
}
