/*
 * Console kernel command that writes the whole topology domain to an XML file for debugging. It is
 * exported through MEF under group Topology with the name DebugExport and is allowed only inside a
 * project.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.IO;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [Export(typeof(FoundationEssentials.KernelCommands.Command))]
    public class DashboardExportDebug : FoundationEssentials.KernelCommands.Command
    {
        public override string GroupName
        {
            get { return "Topology"; }
        }

        public override string Name
        {
            get { return "DebugExport"; }
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.InProject; }
        }

        public override bool Execute(string[] args)
        {
			// args must hold at least one element. args[0] is treated as a directory, and the file
			// inside it is always named Topology.xml, so a repeat run targets the same path.
			string xmlPath = Path.Combine(args[0],"Topology.xml");
            using (var serializer = new CompactXmlSerializer(null, xmlPath, new Dictionary<string, string>()))
            {
                serializer.Serialize(DomainRoot.Instance);
            }

            return true;
        }

        public override ICompletion GetCompletion(IList<string> currents)
        {
            // Path completion is offered only for the second token. Every other position gets no
            // completion.
            if (currents.Count == 2)
            {
                return new CompletionPath();
            }
            return null;
        }
        public override HelpInfo Help()
        {
            return new HelpInfo("Export a topology for debug");
        }
    }
}
