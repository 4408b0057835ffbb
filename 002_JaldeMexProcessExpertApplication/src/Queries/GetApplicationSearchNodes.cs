namespace JaldeMex.ProcessExpert.Application.Queries
{
	using System.Collections.Generic;
	using Templatization.Queries;

	using System.Runtime.Serialization;


	/// <summary>
	/// Represents operation for searching nodes
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
	public class GetApplicationSearchNodes : Query<IList<ApplicationNodePath>>
   {
      /// <summary>
      /// Handles this instance.
      /// </summary>
      /// <returns>IList&lt;NodePath&gt;.</returns>
      public override IList<ApplicationNodePath> Handle()
      {
         // The search target is passed on unchanged to the application root.
         return ApplicationRoot.SearchNodes((string)this.Target);
      }
   }
}
