/*
 * Serializable paste command carrying its payload as a string in Data plus a Position, and
 * declaring ExpectedObjectsResult as its result.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class Paste : Command<ExpectedObjectsResult>
   {
      /// <summary>
      /// Kept as an opaque string; this class neither parses nor checks its format.
      /// </summary>
      private string _data;
      private Position _position;
      #region "Data members"
      [DataMember]
      public string Data
      {
         get { return _data; }
         set
         {
            _data = value;
         }
      }

      [DataMember]
      public Position Position
      {
         get { return _position; }
         set
         {
            _position = value;
         }
      }
      #endregion
   }
}
