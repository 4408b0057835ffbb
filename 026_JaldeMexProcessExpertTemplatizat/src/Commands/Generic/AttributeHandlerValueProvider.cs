/*
 * Abstract base for commands that return a sequence of strings for an Attribute of a Template;
 * unless overridden, Handle returns null.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using System.Collections.Generic;

   /// <summary>
   /// Command to handle Attributes
   /// </summary>
   public abstract class AttributeHandlerValueProvider : Command<IEnumerable<string>>
   {
      public Attribute Attribute { get; set; }

      public Template Template { get; set; }

      /// <inheritdoc/>
      public override IEnumerable<string> Handle()
      {
         return null;
      }
   }
}
