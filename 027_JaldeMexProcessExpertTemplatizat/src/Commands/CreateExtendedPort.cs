/*
 * Serializable command whose only data member is a Position, which DataContract serialization
 * reads and writes through the property; the result type comes from CommandExpectedObjects.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class CreateExtendedPort : CommandExpectedObjects
   {
      private Position _position;
      #region "Data members"
      [DataMember]
      public Position Position
      {
         get { return _position; }
         set { _position = value; }
      }
      #endregion
   }
}
