/*
 * Serializable command that names a property and an untyped value together with both an Element
 * and a Member, so a change can be addressed through both; it derives from the non-generic Command
 * base.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class UpdateMemberProperty : Command
   {
      private Element _element;
      private Member _member;
      private string _property;
      /// <summary>
      /// Untyped value; its runtime type must be known to DataContractSerializer to be written.
      /// </summary>
      private object _value;
      #region "Data members"
      [DataMember]
      public Element Element
      {
         get { return _element; }
         set
         {
            _element = value;
         }
      }

      [DataMember]
      public Member Member
      {
         get { return _member; }
         set
         {
            _member = value;
         }
      }

      [DataMember]
      public string Property
      {
         get { return _property; }
         set
         {
            _property = value;
         }
      }

      [DataMember]
      public object Value
      {
         get { return _value; }
         set
         {
            _value = value;
         }
      }
      #endregion
   }
}
