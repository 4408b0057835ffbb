/*
 * Adds a trend server's mode to the base service record and writes and reads it as a named field
 * after the base fields. On import it reuses a trend server in the cluster with the same
 * identifier and mode, creating one only when none matches.
 */
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public class TrendServerRecord : VjcServiceRecord
    {
        public Mode Mode
        {
            get;
            set;
        }

        public TrendServerRecord(TrendServer trendServer)
            : base(trendServer)
        {
            Mode = trendServer.Mode;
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
            // leads to a new trend server.
            TrendServer trend = Parent.Services.OfType<TrendServer>().FirstOrDefault(s => s.Identifier == Identifier && s.Mode == Mode);
            if (trend == null)
            {
                // Identifier, Description and Mode are copied to a new trend server.
                trend = (TrendServer)Parent.CreateTrendServer(typeof(TrendServer), true);
                trend.Identifier = Identifier;
                trend.Description = Description;
                trend.Mode = Mode;

                // Only a newly created server goes through UpdatePesId; an existing match is left
                // unchanged.
                UpdatePesId(trend, importProjectReference);
            }
        }
    }
}
