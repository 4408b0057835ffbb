/*
 * Serializable command carrying one identifier string, derived from the non-generic Command; this
 * class only holds the string and performs no validation itself.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class ValidateElementaryIdentifier : Command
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
