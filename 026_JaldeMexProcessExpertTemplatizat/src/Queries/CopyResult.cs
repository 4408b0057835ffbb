/*
 * Carries the outcome of a copy as an externalizable record: the aggregate key, the target keys,
 * the copied entities and an entity type name. Write stores each field under a name, and Read
 * restores each field by the same name.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class CopyResult : IExternalizable
    {
        public long Aggregate { get; set; }
        public IList<long> Targets { get; set; }
        /// <summary>
        /// The internal setter means code outside this assembly fills Data only through Read.
        /// </summary>
        public IList<Data.Entity> Data { get; internal set; }
        public string EntityType { get; set; }

        /// <summary>
        /// The names written here must match the names Read looks up, or the fields no longer
        /// round-trip.
        /// </summary>
        public void Write(IWriter writer)
        {
            writer.Write("Aggregate", Aggregate);
            writer.Write("Targets", Targets);
            writer.Write("Data", Data);
            writer.Write("EntityType", EntityType);
        }
        public void Read(IReader reader)
        {
            Aggregate = reader.Read<long>("Aggregate");
            Targets = reader.ReadCollection<long>("Targets");
            Data = reader.ReadCollection<Data.Entity>("Data");
            EntityType = reader.Read<string>("EntityType");
        }
    }
}
