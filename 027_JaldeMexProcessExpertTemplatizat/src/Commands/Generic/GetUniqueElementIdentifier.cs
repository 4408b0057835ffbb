/*
 * Serializable command that carries one identifier string and, through Command<string>, declares a
 * string result; no check on the identifier happens here.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class GetUniqueElementIdentifier : Command<string>
   {
      private string _identifier;
      #region "Data members"
      [DataMember]
      public string Identifier
      {
         get { return _identifier; }
         set
         {
            _identifier = value;
         }
      }
      #endregion
   }
}
