/*
 * Variant of UpdateElementProperty that takes a list: Handle copies List into a new List<object>
 * in Value, then runs the base handling. A null List throws at the copy.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Collections.Generic;
   using System.Linq;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class UpdateElementList : UpdateElementProperty
   {
      [DataMember]
      public IList<object> List { get; set; }

      public override void Handle()
      {
         this.Value = this.List.ToList();
         base.Handle();
      }
   }
}
