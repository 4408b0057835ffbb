/*
 * Adds a report server's mode to the base service record and writes and reads it as a named field
 * after the base fields. On import it reuses a report server in the cluster with the same
 * identifier and mode, creating one only when none matches.
 */
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class ReportServerRecord : VjcServiceRecord
    {
        public Mode Mode
        {
            get;
            set;
        }

        public ReportServerRecord(ReportServer reportServer)
            : base(reportServer)
        {
            Mode = reportServer.Mode;
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);            
            writer.Write("Mode", this.Mode);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            this.Mode = reader.Read<Mode>("Mode");
        }

        public override void Import(Cluster cluster, VjcProjectImportReference importProjectReference)
        {
            // Set before the lookup, which searches Parent.Services.
            Parent = cluster;

            // Matching needs both identifier and mode, so the same identifier under another mode
            // leads to a new report server.
            ReportServer report = Parent.Services.OfType<ReportServer>().FirstOrDefault(s => s.Identifier == Identifier && s.Mode == Mode);
            if (report == null)
            {
                // Identifier, Description and Mode are copied to a new report server.
                report = Parent.CreateReportServer(typeof(ReportServer), true);
                report.Identifier = Identifier;
                report.Description = Description;
                report.Mode = Mode;

                // Only a newly created server goes through UpdatePesId; an existing match is left
                // unchanged.
                UpdatePesId(report, importProjectReference);
            }
        }
    }
}
