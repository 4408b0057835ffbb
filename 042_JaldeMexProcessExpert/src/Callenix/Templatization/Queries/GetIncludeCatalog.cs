namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using System.IO;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Queries;

    /// <summary>
    ///  Defines a query that returns the Supervision include genie catalog.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class GetIncludeCatalog : Query<Stream>
    {
        /// <summary>
        /// Gets or sets the supervision include project content.
        /// </summary>
        /// <value>
        /// The supervision include project content.
        /// </value>
        [DataMember]
        public Content Content { get; set; }

        /// <summary>
        /// Handles this instance.
        /// </summary>
        /// <returns>The supervision genie catalog.</returns>
        public override Stream Handle()
        {
            /* WCF requirement: Subscribing the operation complete event to close
             * streams resources, resulting from the transfer, properly. */
            var stream = Domain.GetIncludeCatalog(this.Content);
            // The stream must stay open until the reply has been sent, so it is closed only when
            // the operation completes. Disposing it here, or with a using block, would cut off the
            // transfer.
            OperationContext.Current.OperationCompleted += (s, a) => stream.Close();

            // The caller receives the open stream, and ownership of closing it passes to the
            // completion handler above.
            return stream;
        }
    }
}
