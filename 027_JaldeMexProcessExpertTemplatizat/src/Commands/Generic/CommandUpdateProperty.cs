/*
 * Commands that set a named property to an untyped value. UpdateProperty carries only the name and
 * value; UpdateElementProperty adds the Entity involved; UpdateDefaultValueProperty is a
 * member-less subtype of it; UpdateElementList further adds a list of objects. None of these
 * classes checks its values, so a null name or element passes through as given.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class UpdateProperty : Command
   {
      private string _property;
      /// <summary>
      /// Typed as object, so the serializer needs each stored runtime type as a known type.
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
   public class UpdateElementProperty : Command
   {
      /// <summary>
      /// Entity reference sent alongside the property name and value; UpdateProperty has no such
      /// field.
      /// </summary>
      private Entity _element;
      private string _property;
      private object _value;
      #region "Data members"
      [DataMember]
      public Entity Element
      {
         get { return _element; }
         set
         {
            _element = value;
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

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class UpdateDefaultValueProperty : UpdateElementProperty
   {
   }

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class UpdateElementList : UpdateElementProperty
   {
      /// <summary>
      /// Stored by reference and untyped, so items of any runtime type may be added; the serializer
      /// must know those types.
      /// </summary>
      private List<object> _list;
      #region "Data members"
      [DataMember]
      public List<object> List
      {
         get { return _list; }
         set
         {
            _list = value;
         }
      }
      #endregion
   }
}
