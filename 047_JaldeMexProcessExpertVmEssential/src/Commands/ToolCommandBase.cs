#region Directives
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using JaldeMex.ProcessExpert.VmEssentials.Connector;
#endregion

namespace JaldeMex.ProcessExpert.VmEssentials.Commands
{
	/// <summary>
	/// This is a base class for all command objects
	/// All tools must use this class on their internal tool commands
	/// but can implement any objects they like by descending from this object
	/// ToolCommandBase - The base class all commands must be derived from.
	/// ie the base class for all tool commands that will be executed at a POE or a site level
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.VmEssentials.Commands")]
	[KnownType("KnownTypes")]
	public abstract class ToolCommandBase
	{
		/// <summary>The loaded tool commands, which travel to the tool connector as this class.</summary>
		private static System.Collections.Generic.IEnumerable<Type> KnownTypes() => Services.ToolKnownTypes.GetKnownTypes();

		#region Properties
		/// <summary>
		/// Gets the Connector for this Command.
		/// </summary>
		protected ToolConnectorBase Connector { get; private set; }

		/// <summary>
		/// Gets/Sets if the command is allowed to throw the server COM exceptions.
		/// </summary>
		public Boolean RaiseExceptionOnError { get; set; }

		/// <summary>
		/// Sent with the command through the data contract so Execute can tag its stopwatch logging
		/// with the caller's transaction.
		/// </summary>
		[DataMember]
		[SuppressMessage(
			"Microsoft.Performance",
			"CA1811:AvoidUncalledPrivateCode",
			Justification = "Data contract member")]
		internal Guid TransactionId { get; set; }
		#endregion

		#region methods
		/// <summary>
		/// Method invoked just before the execution handler.
		/// </summary>
		protected virtual void BeforeExecution()
		{
		}

		/// <summary>
		/// This is the main execution handler for commands.
		/// </summary>
		/// <returns>
		/// The result normally indicating success or failure.
		/// </returns>
		protected virtual ToolCommandResultBase Execute()
		{
			// The base returns null, so a command must override Execute; the connector would
			// otherwise fail when setting TimeElapsed.
			return null;
		}

		/// <summary>
		/// Invoked after the main execute handler and also on other non-success
		/// conditions such as when a NullAdapter is used.
		/// </summary>
		/// <param name="result">The result.</param>
		protected virtual void AfterExecution(ToolCommandResultBase result)
		{
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the default result used when there is no class to execute
		/// at the target. The override normally returns a derived result class.
		/// </summary>
		protected virtual ToolCommandResultBase DefaultResult
		{
			// Returns a new object on every read, so each call to the default result gets its own
			// instance.
			get { return new ToolCommandResultBase(); }
		}
		#endregion

		#region methods / internal
		/// <summary>
		/// Internal method.
		/// </summary>
		/// <param name="connector">The connector.</param>
		internal void InternalSetConnector(ToolConnectorBase connector)
		{
			this.Connector = connector;
		}

		/// <summary>
		/// Internal method.
		/// </summary>
		internal void InternalBeforeExecution()
		{
			// The hooks are the tool side's: on the server the command has no connector.
			if (Connector != null)
			{
				BeforeExecution();
			}
		}

		/// <summary>
		/// Internal method.
		/// </summary>
		/// <returns>A result.</returns>
		internal ToolCommandResultBase InternalExecute()
		{
			return Execute();
		}

		/// <summary>
		/// Internal method.
		/// </summary>
		/// <param name="result">The result.</param>
		internal void InternalAfterExecution(ToolCommandResultBase result)
		{
			if (Connector != null)
			{
				AfterExecution(result);
			}
		}
		#endregion

		#region properties / internal
		/// <summary>
		/// Gets the default result for when there is no executor class.
		/// </summary>
		internal ToolCommandResultBase InternalDefaultResult
		{
			// Lets the connector read the protected default without making it public.
			get { return DefaultResult; }
		}
		#endregion
	}

}
