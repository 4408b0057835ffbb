using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Executable.Commands;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Executable
{
	/// <summary>
	/// Safe Executible interface.
	/// </summary>
	[Persistible]
	[DataInterface]
	public interface ISafeExecutable : IEntity, IExternalizable
	{
		/// <summary>
		/// Gets or sets a value indicating whether this instance is mapped with safe controller.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is mapped with safe controller; otherwise, <c>false</c>.
		/// </value>
		bool IsMappedWithSafeController { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is safety protected.
		/// </summary>
		/// <value>
		///   <c>true</c> if this instance is safety protected; otherwise, <c>false</c>.
		/// </value>
		bool IsSafetyProtected { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this executable has safety password mismatch.
		/// </summary>
		/// <value>
		///   <c>true</c> if this executable has safety password mismatch; otherwise, <c>false</c>.
		/// </value>
		bool IsSafetyPasswordMismatch { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this executable has built safety password mismatch.
		/// </summary>
		/// <value>
		///   <c>true</c> if this executable has built safety password mismatch; otherwise, <c>false</c>.
		/// </value>
		bool IsSafetyPasswordMismatchWithBuiltProject { get; set; }

		/// <summary>
		/// Gets or sets the save safety signature.
		/// </summary>
		/// <value>
		/// The save safety signature.
		/// </value>
		string SafetySignature { get; set; }

		/// <summary>
		/// Updates the safety signature.
		/// </summary>
		/// <param name="safetySignature">The safety signature.</param>
		void UpdateSafetySignature(string safetySignature);

		/// <summary>
		/// Compiles and update safety signature information.
		/// </summary>
		/// <returns>The generated safety signature</returns>
		string CompileAndUpdateSafetySignatureInformation();

		/// <summary>
		/// Gets or sets old safety protection i.e. black/white list protection.
		/// </summary>
		/// <value>
		/// The old safety protection.
		/// </value>
		string OldSafetyProtection { get; set; }

		/// <summary>
		/// Gets or sets new safety protection which will be applied on safe controller.
		/// </summary>
		/// <value>
		/// The new safety protection.
		/// </value>
		string NewSafetyProtection { get; set; }
	}
}
