/*
 * Serializable result that lists the objects expected after an operation, the objects now
 * obsolete, and an optional failure message.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class ExpectedObjectsResult
   {
      /// <summary>
      /// Leaves both lists null; the other constructors always supply non-null lists.
      /// </summary>
      public ExpectedObjectsResult()
      {
      }

      public ExpectedObjectsResult(IList<object> expectedObjects) : this(expectedObjects, null)
      {
      }

      public ExpectedObjectsResult(IList<object> expectedObjects, IList<object> obsoleteObjects)
      {
         // Null inputs become empty lists, so a null result from Clone yields zero expected
         // objects.
         this.ExpectedObjects = expectedObjects ?? new List<object>();
         this.ObsoleteObjects = obsoleteObjects ?? new List<object>();
      }

      [DataMember]
      public IList<object> ExpectedObjects { get; private set; }

      [DataMember]
      public IList<object> ObsoleteObjects { get; private set; }

      [DataMember]
      public string FailureMessage { get; set; }
   }
}
