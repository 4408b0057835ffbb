namespace JaldeMex.ProcessExpert.Project
{
	using System.Diagnostics.CodeAnalysis;

	using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
	using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

	/// <summary>
	/// Base object for all Generation exception.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
	public class GenerationException : ServerException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GenerationException"/> class.
		/// </summary>
		/// <param name="message">Exception message.</param>
		public GenerationException(string message)
				: base(message)
		{
		}

		/// <summary>
		/// Returns the Server Internal Fault
		/// </summary>
		/// <returns>Returns the ServerInternalFault fault</returns>
		public override ServerInternalFault GenerateFault()
		{
			// Only the message travels to the client; the distinct fault type is what lets callers
			// recognise a generation failure as opposed to other server faults.
			return new GenerationFault { Message = this.Message };
		}
	}
}
