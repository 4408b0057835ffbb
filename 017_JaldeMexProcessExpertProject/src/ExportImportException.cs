namespace JaldeMex.ProcessExpert.Project
{
	using System.Diagnostics.CodeAnalysis;

	using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
	using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;

	/// <summary>
	/// Base object for all Project bulk import/Export exception.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Other constructor overloads are not required")]
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not implementing ISerializable now")]
	public class ExportImportException : ServerException
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ExportImportException"/> class.
		/// </summary>
		/// <param name="message">Exception message.</param>
		public ExportImportException(string message)
			: base(message)
		{
		}

		/// <summary>
		/// Receive an import or export specific fault type.
		/// </summary>
		/// <returns>An import or export fault</returns>
		public override ServerInternalFault GenerateFault()
		{
			// Maps this exception to its own fault type so clients can catch import and export
			// failures separately; only the message is copied into the fault.
			return new ExportImportFault { Message = this.Message };
		}
	}
}
