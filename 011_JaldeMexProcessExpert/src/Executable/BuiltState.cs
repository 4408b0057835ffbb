using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Executable
{
	/// <summary>
	/// This defines the compile status of the logic code associated with a procedure.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
	public enum BuiltState
	{
		/// <summary>
		/// The logic associated with this procedure is not built.
		/// </summary>
		[EnumMember()]
		NotBuilt,

		/// <summary>
		/// The logic associated with this procedure has been compiled.
		/// </summary>
		[EnumMember()]
		Built,

		/// <summary>
		/// The logic associated with this procedure has been compiled, 
		/// but the logic code has been modified since compile.
		/// </summary>
		[EnumMember()]
		OutOfDate
	}
}
