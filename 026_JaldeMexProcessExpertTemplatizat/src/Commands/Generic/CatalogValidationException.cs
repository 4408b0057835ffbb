/*
 * Server exception for catalog validation failures that can carry a ServerInternalFault. All
 * constructors funnel into the two-argument one, and GenerateFault hands back the stored fault.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   using FoundationEssentials.FaultContracts;
   using FoundationEssentials.Exceptions;

   /// <summary>
   ///     Exception due to Resource identification failure.
   /// </summary>
   public class CatalogValidationException : ServerException
   {
      /// <summary>
      /// Stays null when the exception is built with only a message or with no arguments, so
      /// GenerateFault then returns null.
      /// </summary>
      private readonly ServerInternalFault exception;

      public CatalogValidationException(string message) : this(null, message)
      {
      }

      public CatalogValidationException() : this(null, string.Empty)
      {
      }

      /// <summary>
      /// The fault-only form uses an empty message.
      /// </summary>
      public CatalogValidationException(ServerInternalFault exception) : this(exception, string.Empty)
      {
      }

      /// <summary>
      ///     Initializes a new instance of CatalogValidationException class.
      /// </summary>
      /// <param name="exception">Provides error details.</param>
      public CatalogValidationException(ServerInternalFault exception, string message) : base(message)
      {
         this.exception = exception;
      }

      /// <inheritdoc />
      public override ServerInternalFault GenerateFault()
      {
         return this.exception;
      }
   }
}
