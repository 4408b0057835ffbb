/*
 * Serializable command that assigns Value to the public property named Property on the command's
 * Target by reflection. It does nothing when Target is null or marked for deletion.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class SetProperty : Command
   {
      [DataMember]
      public string Property { get; set; }

      [DataMember]
      public object Value { get; set; }

      public override void Handle()
      {
         try
         {

            if (this.Target == null || ((Data.Entity)this.Target).EntityState == Data.EntityState.Delete)
            {
               return;
            }

            this.Target.GetType().GetProperty(this.Property).SetValue(this.Target, this.Value, null);
         }
         catch (System.Reflection.TargetInvocationException e)
         {
            // Setter exceptions surface unwrapped instead of as TargetInvocationException.
            throw e.InnerException;
         }
      }
   }
}
