/*
 * Fetches thumbnail streams for one library of a content item from Domain.GetThumbnails and
 * returns them keyed by string. The streams stay open while the service reply is written and are
 * closed once the operation completes.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
	using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.ServiceModel;

	using JaldeMex.ProcessExpert.Repository;
	using JaldeMex.ProcessExpert.Templatization.Queries;

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
	public class GetLibraryThumbnails : Query<IDictionary<string, Stream>>
	{
		[DataMember]
		public Content Content { get; set; }

		[DataMember]
		public string Library { get; set; }

		public override IDictionary<string, Stream> Handle()
		{
			IDictionary<string, Stream> thumbnails = Domain.GetThumbnails(this.Content, this.Library);

			// Closing in OperationCompleted rather than before returning lets WCF read the streams
			// into the response; OperationContext.Current must be non-null, so Handle has to run
			// inside a service operation.
			OperationContext.Current.OperationCompleted += (s, a) =>
				thumbnails
				.ToList()
				.ForEach(pair => pair.Value.Close());

			return thumbnails;
		}
	}
}
