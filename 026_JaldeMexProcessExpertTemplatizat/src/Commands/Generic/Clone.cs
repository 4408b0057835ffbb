/*
 * Non-undoable command that clones targets inside its aggregate. It invokes the aggregate's
 * CloneElements method through Helper.Invoke with the targets, position, offset and graphical
 * catalog, and returns the objects produced.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Collections;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Linq;
   using System.Runtime.Serialization;
   using System.Xml.Linq;
   using FoundationEssentials;
   using JaldeMex.ProcessExpert.Core;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   [SkipUndo]
   public class Clone : Command<ExpectedObjectsResult>
   {
      [DataMember]
      public Position Offset { get; set; }

      [DataMember]
      public Position Position { get; set; }

      [DataMember]
      public List<object> AllTargets { get; set; }

      [DataMember]
      public XElement GraphicalCatalog { get; set; }

      public override ExpectedObjectsResult Handle()
      {
         var result = Helper.Invoke(this.Aggregate, string.Format(CultureInfo.InvariantCulture, "CloneElements"), new object[] { this.AllTargets, this.Position, this.Offset, this.GraphicalCatalog }) as IEnumerable;
         // A null or non-enumerable result becomes null here, which ExpectedObjectsResult turns
         // into an empty list.
         return new ExpectedObjectsResult(result?.OfType<object>().ToList());
      }
   }
}
