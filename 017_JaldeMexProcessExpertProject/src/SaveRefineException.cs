namespace JaldeMex.ProcessExpert.Project
{
	using System.Diagnostics.CodeAnalysis;

	using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
	using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

	/// <summary>
	/// Save and Refine exception
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructors are not required now")]
	public class SaveRefineException : ServerException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SaveRefineException"/> class.
		/// </summary>
		/// <param name="message">The exception message</param>
		public SaveRefineException(string message)
				: base(message)
		{
		}

		/// <summary>
		/// Generate the Save Refine fault
		/// </summary>
		/// <returns>Server internal fault</returns>
		public override ServerInternalFault GenerateFault()
		{
			// The fault type marks save and refine failures for clients, and the message is the
			// only detail carried across the service boundary.
			return new SaveRefineFault { Message = this.Message };
		}
	}
}
