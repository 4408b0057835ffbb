/*
 * Console command that walks every VjcProject in the current database and rewrites the Description
 * of two default page style settings, matched by exact PageStyleIdentifier, to fixed style and
 * resolution text. A project lacking either setting is left unchanged for that setting.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Repository.Source.KernelCommands
{
    [Export(typeof(Command))]
    public class UpdatePageStyleSettings : Command
    {
        /// <summary>
        /// Used to show it in the help summary
        /// </summary>
        public override string GroupName
        {
            get { return "Vjc"; }
        }

        /// <summary>
        /// Determines prerequisites before executing the command.
        /// </summary>
        public override Prerequisite Condition
        {
            get { return Prerequisite.DatabaseRequired; }
        }

        /// <summary>
        /// The command help contents.
        /// </summary>
        /// <returns>
        /// The help information.
        /// </returns>
        public override HelpInfo Help()
        {
            return new HelpInfo("Correct the description of default Page Style Settings.");
        }

        public override bool Execute(string[] args)
        {
            var dataStore = SvcExecutionContext.Current.DataProvider;

            var projects = dataStore.All<VjcProject>();
            foreach (var project in projects)
            {
                // The settings are taken as a list so UpdateSettings can search them; the edits
                // are made on the setting objects it finds.
                UpdateSettings(project.PageStyleSettings.ToList());
            }

            return true;
        }

        private void UpdateSettings(List<PageStyleSetting> settings)
        {
            // Matching is exact and case-sensitive, and only the first match for each identifier
            // is changed.
            var classic = settings.FirstOrDefault(x => x.PageStyleIdentifier == "Classic Template");
            if (classic != null)
            {
                classic.Description = "Style: tab_style_1, Resolution: 1280x1024";
            }

            // The same variable is reused for the second lookup; the two lookups are independent,
            // so one setting can be fixed without the other.
            classic = settings.FirstOrDefault(x => x.PageStyleIdentifier == "Situational Awareness");
            if (classic != null)
            {
                classic.Description = "Style: gpl_situational_awareness, Resolution: 1920x1080";
            }
        }
    }
}
