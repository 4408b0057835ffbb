/*
 * Serializable command carrying an Element and a boolean NewValue for it, with its result type
 * inherited from CommandExpectedObjects.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class SwitchIsExploded : CommandExpectedObjects
   {
      private Element _element;
      /// <summary>
      /// Defaults to false, so a command whose NewValue is never set carries false.
      /// </summary>
      private bool _newvalue;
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
      public bool NewValue
      {
         get { return _newvalue; }
         set
         {
            _newvalue = value;
         }
      }
      #endregion
   }
}
