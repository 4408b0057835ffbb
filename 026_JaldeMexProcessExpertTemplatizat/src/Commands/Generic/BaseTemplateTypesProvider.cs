/*
 * Abstract base for commands that return type names. The sealed Handle forwards to GetTypes and
 * Command<T> wraps the list in a successful result, so subclasses supply only GetTypes.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Collections.Generic;

   /// <summary>
   /// Command used by client to fetch types hosted by catalog(ies).
   /// </summary>
   public abstract class BaseTemplateTypesProvider : Command<List<string>>
   {
      /// <summary>
      /// Gets the full names of all types defined in assemlies. 
      /// </summary>
      /// <returns>Full name(s) of the types defined in assemlies.</returns>
      protected abstract List<string> GetTypes();

      /// <inheritdoc />
      public sealed override List<string> Handle()
      {
         return this.GetTypes();
      }
   }
}
