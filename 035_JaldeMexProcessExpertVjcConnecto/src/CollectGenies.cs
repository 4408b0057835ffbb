using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.RepositoryCache;
using PageObject = JaldeMex.ProcessExpert.Vjc.Tools.PageObject;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Command to extract list of genies from an active page.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class CollectGenies : AccessContent
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }

        /// <summary>
        /// Session identifier. Set by the client and used to identify the session for the assigning of internal session variable.
        /// </summary>
        [DataMember]
        public string Identifier { get; set; }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <returns>Test command result.</returns>
        protected override ToolCommandResultBase Execute()
        {
            // Times each step and logs it with this prefix.
            StopwatchLogger logger = new StopwatchLogger("PG-SAVE-VM>");

            // Ensure that no CitectIDE has a file locked.
            VjcSession.Installed.FreeProjectFileLocks();

            logger.Elapsed("Closed compiler");

            // Keyed by instance reference; the values list the animation numbers of every genie
            // object in that instance.
            Dictionary<InstanceReference, IList<short>> genies2 = new Dictionary<InstanceReference, IList<short>>();

            // Property key is "Page" followed by the client's identifier; the page is used without
            // a null check.
            Page page = Connector.GetSessionProperty<Page>("Page" + Identifier);

            foreach (KeyValuePair<InstanceReference, IList<short>> pair in BuildGenieList(page))
            {
                genies2[pair.Key] = pair.Value;
            }

            // The count logged is the total of animation numbers, not of distinct instances.
            logger.Elapsed("Collected genie information for {0} genies.", genies2.Values.Select(gs => gs.Count).Sum());

            // Caching the participant content is requested after the genies are read.
            Behavior = Behavior.Cache;

            logger.Total("End of VM command");
            return new CollectGenieResult(genies2);
        }

        private static Dictionary<InstanceReference, IList<short>> BuildGenieList(Page page)
        {
            Dictionary<InstanceReference, IList<short>> genies = new Dictionary<InstanceReference, IList<short>>();

            string identifier = null;
            // Only genie objects with an instance id in metadata are kept; the shared identifier
            // variable holds the id of the object being checked.
            foreach (PageObject item in page.EnumeratePageObjects().Where(obj => obj.ObjectType == ObjectType.Genie).Where(obj => obj.TryGetMetadata("_PSX_InstID_", out identifier)))
            {
                string templateName;
                // A missing template name becomes "<unknown>" rather than skipping the genie.
                templateName = item.TryGetMetadata("_PSX_Template_", out templateName) ? templateName : "<unknown>";
                InstanceReference ir = new InstanceReference(identifier, templateName, string.Empty);
                IList<short> items;
                if (genies.TryGetValue(ir, out items))
                {
                    items.Add(item.AnimationNumber);
                }
                else
                {
                    genies.Add(ir, new List<short>() { item.AnimationNumber });
                }
            }

            return genies;
        }

        /// <summary>
        /// Operations to be done after the main part of the command execution is performed.
        /// </summary>
        /// <param name="result">Result instance</param>
        protected override void AfterExecution(ToolCommandResultBase result)
        {
            base.AfterExecution(result);
        }

    }
}
