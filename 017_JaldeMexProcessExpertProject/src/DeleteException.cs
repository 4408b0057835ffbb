namespace JaldeMex.ProcessExpert.Project
{
	using System.Diagnostics.CodeAnalysis;

	using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
	using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

	/// <summary>
	/// Base object for all delete exception.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
	public class DeleteException : ServerException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DeleteException"/> class.
		/// </summary>
		/// <param name="message">Message for the DeleteException.</param>
		public DeleteException(string message)
				: base(message)
		{
		}

		/// <summary>
		/// Returns the Server Internal Fault
		/// </summary>
		/// <returns>Returns the ServerInternalFault fault</returns>
		public override ServerInternalFault GenerateFault()
		{
			// The fault carries only the message text, so callers can tell a delete failure from
			// other faults by type alone; no stack or inner exception crosses the service
			// boundary.
			return new DeleteFault { Message = this.Message };
		}
	}
}
