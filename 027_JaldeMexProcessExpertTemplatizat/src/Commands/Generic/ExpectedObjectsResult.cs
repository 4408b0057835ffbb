/*
 * Result payload for the commands here: a list of expected objects, a list of obsolete objects and
 * a failure message string.
 */
using System.Collections.Generic;

using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class ExpectedObjectsResult
   {
      /// <summary>
      /// All three members start null and nothing here creates the lists, so a reader must handle a
      /// null list as well as an empty one, and a null message.
      /// </summary>
      private List<object> _expectedobjects;
      private List<object> _obsoleteobjects;
      private string _failuremessage;
      #region "Data members"
      [DataMember]
      public List<object> ExpectedObjects
      {
         get { return _expectedobjects; }
         set { _expectedobjects = value; }
      }

      [DataMember]
      public List<object> ObsoleteObjects
      {
         get { return _obsoleteobjects; }
         set { _obsoleteobjects = value; }
      }

      [DataMember]
      public string FailureMessage
      {
         get { return _failuremessage; }
         set { _failuremessage = value; }
      }
      #endregion
   }
}
