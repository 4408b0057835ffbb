using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
	/// <summary>
	/// CodeGenerationException represents an error occuring when generating code.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors",
		Justification = "Other constructor overloads are not required")]
	[SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable",
		Justification = "Not marking Serializable now")]
	public class CodeGenerationException : ServerException
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="CodeGenerationException" /> class.
		/// </summary>
		/// <param name="template">The library template that this exception relates to.</param>
		/// <param name="message">The message.</param>
		public CodeGenerationException(BaseTemplate template, string message) :
		base(message)
		{
			// Keeps the template that failed so callers can report which one it was.
			Template = template;
		}

		#endregion

		/// <summary>
		/// Gets the library template that this error occurred for.
		/// </summary>
		public BaseTemplate Template { get; private set; }
	}
}
