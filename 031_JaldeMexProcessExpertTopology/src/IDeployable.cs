using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// DataContract for a deployable entity
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface IDeployable : IEntity, IExternalizable
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember] 
        string Identifier { get; set; }
        
        /// <summary>
        /// Description related to Entity.
        /// </summary>
        [DataMember]
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the last built time.
        /// </summary>
        /// <value>The last built time.</value>
        [DataMember]
        DateTime LastBuiltTime { get; set; }
        
        /// <summary>
        /// Gets the last project modified time.
        /// </summary>
        [DataMember]
        DateTime LastProjectModifiedTime { get; }

        /// <summary>
        /// Gets the ProjectIdentifier.
        /// </summary>
        [DataMember]
        string ProjectIdentifier { get; }

        /// <summary>
        /// Gets the guid for the current executable
        /// </summary>
        [DataMember] 
        Guid ExecutableGuid { get; }

        /// <summary>
        /// Gets the deployable file identifier.
        /// </summary>
        List<DeployableFileInfoHolder> DeployableFileIdentifier { get; }
        
        /// <summary>
        /// Gets the state of the built.
        /// </summary>
        /// <value>The built state.</value>
        [DataMember]
        BuiltState BuiltState { get; }
        
        /// <summary>
        /// Gets the executable xef file.
        /// </summary>
        FileInfo ExecutableXefFile { get; }
        
        /// <summary>
        /// Gets the executable identifier.
        /// </summary>
        string ExecutableIdentifier { get; }
        
        /// <summary>
        /// Gets the signature.
        /// </summary>
        string Signature { get; }
        
        /// <summary>
        /// Gets or sets a value indicating whether this instance is full deploy.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is full deploy; otherwise, <c>false</c>.
        /// </value>
        bool IsFullDeploy { get; set; }
        
        /// <summary>
        /// Gets the engine backup data contents.
        /// </summary>
        /// <value>
        /// The engine backup data contents.
        /// </value>
        IList<Content> EngineBackupDataContents { get; }
        
        /// <summary>
        /// Prerequisites the action on deployable.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="entityType">Type of the entity.</param>
        void PrerequisiteActionOnDeployable(string entity, string entityType);
        
        /// <summary>
        /// Gets the communication module file info.
        /// </summary>
        [DataMember]
        FileInfo CommunicationModuleFileInfo { get; }

        /// <summary>
        /// Gets the deploy containers.
        /// </summary>
        /// <param name="file">if set to <c>true</c> [file].</param>
        /// <returns>Containers to be deployed</returns>
        IList<Transient.DeployContainer> GetDeployContainers(bool file);

        /// <summary>
        /// Fetch all the folder containers whose deployment succeeded
        /// </summary>
        IList<Core.FolderChildren> FetchDeployedProjectFolderContainerInfo(IList<string> containers);

        /// <summary>
        /// Gets the deployable service entities.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <returns>The deployable service entities.</returns>
        IList<Data.Entity> GetDeployableServiceEntities(IEngine engine);
        
        /// <summary>
        /// Adds the backup data info, this is done to collect all the engine side data into trend when required
        /// </summary>
        /// <param name="info">Type of the data.</param>
        /// <param name="backupDataFile">The backup data file.</param>
        void AddBackupData(BackupEngineDataInfo info, string backupDataFile);

        /// <summary>
        /// Removes all backup info collected for a type of backup data
        /// </summary>
        /// <param name="fileName">The path.</param>
        void RemoveBackupData(string fileName);

        /// <summary>
        /// Finds all backup data info.
        /// </summary>
        /// <returns> Collection of information for backup data</returns>
        IList<BackupEngineDataInfo> FindAllBackupDataInfo();

        /// <summary>
        /// Gets the file if the same exists.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns>The file info if the file exists else null</returns>
        FileInfo GetFilebasedonName(string filename);

        /// <summary>
        /// Updates the executable content file.
        /// </summary>
        /// <param name="projectSignature">The project signature.</param>
        /// <param name="executableFile">The executable file.</param>
        void UpdateExecutableContentFile(object projectSignature, FileInfo executableFile);
    }
}
