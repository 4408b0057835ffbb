/*
 * Serializable base command for creating an element from an identifier, a type name and a
 * Position, with Element as its declared result type; CreateParameter extends it with a category.
 */
using System;

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class CreateElement : Command<Element>
   {
      private string _identifier;
      /// <summary>
      /// Type is kept as a plain string, not a System.Type, so it serializes as text.
      /// </summary>
      private string _type;
      private Position _position;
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

      [DataMember]
      public string Type
      {
         get { return _type; }
         set
         {
            _type = value;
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
