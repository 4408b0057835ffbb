/*
 * SetProperties adds to MultitargetCommand a list of TargetPropertyInfo entries, each pairing a
 * target, a property name and a value; SetPositionProperties derives from it as a data-contract
 * subtype with no extra members.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class SetProperties : MultitargetCommand
   {
      private List<TargetPropertyInfo> _propertyvalues;
      #region "Data members"
      [DataMember]
      public List<TargetPropertyInfo> PropertyValues
      {
         get { return _propertyvalues; }
         set
         {
            _propertyvalues = value;
         }
      }
      #endregion
   }

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class SetPositionProperties : SetProperties
   {
   }
}
