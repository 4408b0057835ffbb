using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.Topology.Commands.Execution;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
	/// <summary>
	/// Implemented by view models whose engine can be started, stopped, synchronized, backed up and
	/// restored.
	/// </summary>
	public interface IExecutionTargetViewModel
	{
		/// <summary>
		/// Start and stop both receive the ExecuteEngine command that triggered them, together with
		/// the context.
		/// </summary>
		void StartEngine(ExecutionContext context, ExecuteEngine innerCommand);

		void StopEngine(ExecutionContext context, ExecuteEngine innerCommand);

		void RefineOnline(ExecutionContext context);

		void UpdateControlProject(ExecutionContext context);

        void Synchronize(ExecutionContext context);

        /// <summary>
        /// Icon geometry is looked up by name through the supplied function.
        /// </summary>
        void SetGeometry(Func<string, System.Windows.Media.Geometry> geoFunc);

		/// <summary>
		/// Back up the engine data
		/// </summary>
		/// <param name="context">The execution context for the engine</param>
		/// <param name="innerCommand">The BackupEngineData command</param>
		void BackupData(ExecutionContext context, BackupEngineData innerCommand);

		/// <summary>
		/// Restore the engine data
		/// </summary>
		/// <param name="context">The execution context for the engine</param>
		/// <param name="innerCommand">The RestoreEngineData command</param>
		void RestoreData(ExecutionContext context, RestoreEngineData innerCommand);
	}

   
}
