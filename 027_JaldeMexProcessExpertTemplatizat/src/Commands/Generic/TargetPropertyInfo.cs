/*
 * One entry of a SetProperties list: the object to change, the name of its property and the new
 * value.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class TargetPropertyInfo
   {
      /// <summary>
      /// Target and Value are typed as object, so any runtime type stored in them must be known to
      /// the serializer for the entry to round-trip.
      /// </summary>
      private object _target;
      private string _property;
      private object _value;
      #region "Data members"
      [DataMember]
      public object Target
      {
         get { return _target; }
         set
         {
            _target = value;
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
