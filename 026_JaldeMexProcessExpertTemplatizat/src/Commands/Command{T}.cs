/*
 * Variant of Command whose handler returns a value: ExecuteResult wraps the output of the
 * T-returning Handle in a successful ResultObject<T>, so Command's void Handle is not used.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System.Runtime.Serialization;
   using FoundationEssentials.DataContracts;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   public abstract class Command<T> : Command where T : class
   {
      /// <inheritdoc/>
      protected override Result ExecuteResult()
      {
         return new ResultObject<T>()
         {
            Result = this.Handle(),
            IsSuccess = true
         };
      }

      public virtual T Handle()
      {
         return null;
      }
   }
}
