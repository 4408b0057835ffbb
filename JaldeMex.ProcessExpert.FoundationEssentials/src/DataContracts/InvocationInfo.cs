using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// One call of a client: its id, the caller and the database it runs on.
    /// </summary>
    public class InvocationInfo
    {
        public Guid InvocationId { get; set; }

        public Guid CallerId { get; set; }

        public string Database { get; set; }

        public Guid InMemoryLongEditionId { get; set; }

        public Guid BatchEditionId { get; set; }
    }
}
