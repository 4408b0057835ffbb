/*
 * Extends CreateElement with a serialized Category string, so the command carries an identifier, a
 * type name, a position and a category, and declares Element as its result.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public class CreateParameter : CreateElement
   {
      private string _category;
      #region "Data members"
      [DataMember]
      public string Category
      {
         get { return _category; }
         set
         {
            _category = value;
         }
      }
      #endregion
   }
}
