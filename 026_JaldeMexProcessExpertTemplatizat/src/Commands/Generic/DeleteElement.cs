/*
 * Serializable command that deletes its Target by reflection. For the target's type and each base
 * type up to object, it looks on the aggregate for a CanDelete<TypeName> or Delete<TypeName>
 * instance method, public or not, and uses the first one found.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Globalization;
   using System.Reflection;
   using System.Runtime.Serialization;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class DeleteElement : Command
   {
      /// <inheritdoc />
      public override bool CanExecute()
      {
         // For a target of type B that derives from A, CanDeleteB is tried first, then CanDeleteA;
         // if neither exists, the delete is allowed.
         var type = this.Target.GetType();
         while (type != null && type != typeof(object))
         {
            var canDeleteMethod = this.Aggregate.GetType().GetMethod(
               string.Format(CultureInfo.InvariantCulture, "CanDelete{0}", type.Name),
               BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (canDeleteMethod != null)
            {
               try
               {
                  return (bool)canDeleteMethod.Invoke(this.Aggregate, new object[] { this.Target });
               }
               catch (TargetInvocationException exception)
               {
                  // Unwraps the reflection wrapper so callers see the exception thrown by the
                  // aggregate's own method.
                  throw exception.InnerException;
               }
            }
            type = type.BaseType;
         }

         return true;
      }

      public override void Handle()
      {
         var type = this.Target.GetType();
         while (type != null && type != typeof(object))
         {
            var deleteMethod = this.Aggregate.GetType().GetMethod(
               string.Format(CultureInfo.InvariantCulture, "Delete{0}", type.Name),
               BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (deleteMethod != null)
            {
               try
               {
                  deleteMethod.Invoke(this.Aggregate, new object[] { this.Target });
               }
               catch (TargetInvocationException exception)
               {
                  throw exception.InnerException;
               }

               // Only the most derived matching Delete method runs; with no match, nothing is
               // deleted.
               break;
            }

            type = type.BaseType;
         }
      }
   }
}
