using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// Service Handler Password Information
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
   public class ServiceHandlerPasswordInfo
   {
      /// <summary>
      /// Gets or sets the identifier.
      /// </summary>
      /// <value>
      /// The identifier.
      /// </value>
      /// <returns>Returns the ServiceHandler identifier.</returns>
      [DataMember]
      public string ServiceHandlerIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the old password.
      /// </summary>
      /// <value>
      /// The old password.
      /// </value>
      /// <returns>Returns the old password.</returns>
      [DataMember]
      public string OldPassword { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is temporary password.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is temporary password; otherwise, <c>false</c>.
      /// </value>
      /// <returns>Returns the temporary password.</returns>
      [DataMember]
      public bool IsTemporaryPassword { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is valid password.
      /// </summary>
      /// <value>
      ///   <c>true</c> if this instance is valid password; otherwise, <c>false</c>.
      /// </value>
      /// <returns>Returns the valid password.</returns>
      [DataMember]
      public bool IsValidPassword { get; set; }
   }
}
