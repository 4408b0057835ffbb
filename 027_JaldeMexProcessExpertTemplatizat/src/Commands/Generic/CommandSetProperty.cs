/*
 * SetProperty is a serializable command holding one property name and one untyped value;
 * SetFormatProperty and SetPositionProperty derive from it without adding members, so they differ
 * from it only by type.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class SetProperty : Command
   {
      private string _property;
      /// <summary>
      /// Typed as object, so the runtime type of any stored value must be known to the serializer.
      /// </summary>
      private object _value;
      #region "Data members"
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

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class SetFormatProperty : SetProperty
   {
   }

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class SetPositionProperty : SetProperty
   {
   }
}
