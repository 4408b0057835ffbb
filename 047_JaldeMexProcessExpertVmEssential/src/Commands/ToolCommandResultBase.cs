#region Directives
using System;
using System.Runtime.Serialization;
#endregion

namespace JaldeMex.ProcessExpert.VmEssentials.Commands
{
	/// <summary>
	/// This class is the base class returned by a command execution.
	/// <para>It indicates that the Commanded dispatched has been successfully completed or not and
	/// if it has succeeded an additional return value is provided for verification.
	/// @category Entry point assembly/DLL</para>
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Commands")]
	[KnownType("KnownTypes")]
	public class ToolCommandResultBase
	{
		/// <summary>The results of the loaded tool commands, which travel as this class.</summary>
		private static System.Collections.Generic.IEnumerable<Type> KnownTypes() => Services.ToolKnownTypes.GetKnownTypes();

		#region Properties
		/// <summary>
		/// Gets or sets the error message.
		/// </summary>
		/// <value>The error.</value>
		[DataMember]
		public String Error { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [this instance has succeeded].
		/// </summary>
		/// <value>
		/// <c>true</c> if [this instance has succeeded]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public Boolean HasSucceeded { get; set; }

		/// <summary>
		/// Gets or sets the milliseconds that the command spent performing its work.
		/// </summary>
		/// <value>
		/// The time elapsed.
		/// </value>
		[DataMember]
		public Int64 TimeElapsed { get; set; }

		/// <summary>
		///  Gets or sets the process handle of the tool process.
		/// </summary>
		[DataMember]
		public IntPtr ParticipantToolProcessHandle { get; set; }

		#endregion
	}
}
