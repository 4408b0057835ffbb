/*
 * Serializable command that moves a Parameter into the named Category on a Template aggregate;
 * other aggregate types throw InvalidCastException.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class UpdatePropertyCategory : Command
   {
      [DataMember]
      public string Category { get; set; }

      [DataMember]
      public BaseParameter Parameter { get; set; }

      public override void Handle()
      {
         ((Template)this.Aggregate).UpdateParameterCategory(this.Parameter, this.Category);
      }
   }
}
