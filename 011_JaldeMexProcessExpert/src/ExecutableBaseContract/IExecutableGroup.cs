using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.ExecutableBaseContract
{
	/// <summary>
	/// Implementations are both entities and externalizable, so they take part in persistence and
	/// export.
	/// </summary>
	public interface IExecutableGroup : IEntity, JaldeMex.ProcessExpert.Data.Externalization.IExternalizable
	{
		/// <summary>
		/// Typed as the base entity, so callers must cast to use anything project-specific.
		/// </summary>
		IEntity TargetProject { get; }
        
		/// <summary>
		/// Gets related controllers.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Supression is OK here")]
		IList<string> GetMappedControllers();
        
		/// <summary>
		/// Determine if controller and executable has mapping.
		/// </summary>
		bool IsControllerMappedWithExecutable(string controllerName);
        
		/// <summary>
		/// Get data servers for this communication mapping.
		/// </summary>
		List<string> GetDataServers(bool isContextMenu);
        
		/// <summary>
		/// Determine whether this executable is mapped to a controller and that it is deployed.
		/// </summary>
		/// <returns>True if the executable is mapped to a controller (and deployed); otherwise, false.</returns>
		bool IsEngineMappedToControllerAndDeployed();
        
		/// <summary>
		/// Gets the data server object ID, given the short name.
		/// </summary>
		/// <param name="identifier">The identifier.</param>
		long GetConfiguredDataServerKey(string identifier);
        
		/// <summary>
		/// Gets the mapped engine keys.
		/// </summary>
		IList<long> GetMappedEngineKeys();
        
		/// <summary>
		/// Gets the communication port information.
		/// </summary>
		string GetCommunicationPort();
        
		/// <summary>
		/// Acquires the view lock for the given purpose.
		/// </summary>
		/// <param name="purpose">The purpose of acquiring lock.</param>
		/// <param name="isManageP2P">The is managing p2p communications.</param>
		void AcquireViewLock(string purpose, bool isManageP2P);
        
		/// <summary>
		/// Releases the view lock if lock is currently held.
		/// </summary>
		void ReleaseAcquiredViewLock();
        
		/// <summary>
		/// Acquires the lock for modification for the given purpose.
		/// </summary>
		/// <param name="purpose">The purpose.</param>
		void AcquireLockForModification(string purpose);
	}
}
