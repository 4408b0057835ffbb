/*
 * Command that assigns several property values by reflection, each described by a
 * TargetPropertyInfo. Targets that are null or whose entity state is Delete are skipped.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Collections.Generic;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class SetProperties : MultitargetCommand
   {
      [DataMember]
      public List<TargetPropertyInfo> PropertyValues { get; set; }

      public override void Handle()
      {
         try
         {
            // Entries are applied in list order; a throw stops the loop and leaves earlier
            // assignments in place.
            foreach (var item in this.PropertyValues)
            {
               var target = item.Target;
               var property = item.Property;
               var value = item.Value;
               this.SetPropertValue(target, property, value);
            }
         }
         catch (System.Reflection.TargetInvocationException e)
         {
            throw e.InnerException;
         }
      }

      private void SetPropertValue(object target, string property, object value)
      {
         if (this.IsTargetValid(target))
         {
            // GetProperty finds a public property by name; an unknown name yields null and then a
            // NullReferenceException.
            target.GetType().GetProperty(property).SetValue(target, value, null);
         }
      }

      private bool IsTargetValid(object target)
      {
         // Non-null targets must be Data.Entity instances, otherwise the cast throws.
         return target != null && ((Data.Entity)target).EntityState != Data.EntityState.Delete;
      }
   }

   /// <summary>
   /// One target, property name and value triple for SetProperties.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class TargetPropertyInfo
   {
      [DataMember]
      public object Target { get; set; }

      [DataMember]
      public string Property { get; set; }

      [DataMember]
      public object Value { get; set; }
   }
}
