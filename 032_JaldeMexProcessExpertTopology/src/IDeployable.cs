namespace JaldeMex.ProcessExpert.Topology
{
	using System;
	using System.ComponentModel;
	
	/// <summary>
	/// Contract for an entity that can be built and deployed; comparing LastBuiltTime with
	/// LastProjectModifiedTime shows whether the project changed after its last build.
	/// </summary>
	public interface IDeployable : JaldeMex.ProcessExpert.CachingBase.ICachable
	{
        
        /// <summary>
        /// Gets the Identifier 
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="Identifier")]
        string Identifier { get;  }

		/// <summary>
		/// Gets the Description
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="Description")]
        string Description { get; }
		
		/// <summary>
		/// Gets the last built date time.
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="LastBuiltTime")]
        System.DateTime LastBuiltTime { get; }
        
		/// <summary>
		/// Gets the last control project modified date time.
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="LastProjectModifiedTime")]
        System.DateTime LastProjectModifiedTime { get; }
		
		/// <summary>
		/// Gets the ProjectIdentifier
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ProjectIdentifier")]
        string ProjectIdentifier { get; }

		/// <summary>
		/// Gets the ExecutableGuid
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="ExecutableGuid")]
        System.Guid ExecutableGuid { get; }

		/// <summary>
		/// Gets the BuiltState of the Control Project
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="BuiltState")]
        JaldeMex.ProcessExpert.Executable.BuiltState BuiltState { get; }

		/// <summary>
		/// Gets the communicationmodule file reference
		/// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name="CommunicationModuleFileInfo")]
        System.IO.FileInfo CommunicationModuleFileInfo { get; }
	}
}
