using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess;

namespace JaldeMex.ProcessExpert.FoundationUtils.Extensibility
{
    /// <summary>
    /// Defines the interface that services extending an agent must implement. These services
    /// are expected to be registered with MEF (Managed Extensibility Framework) and ready
    /// to import.
    /// </summary>
    public interface IExtensionRepository
    {
        /// <summary>
        /// Services implementing this are expected to be registered with MEF; the interface states
        /// nothing about when or how often this is called.
        /// </summary>
        void ProcessImports();
    }

    /// <summary>
    /// Defines a basic interface that all agents must implement.
    /// </summary>
    public interface IAgent
    {
        /// <summary>
        /// Initializes this instance of <see cref="IAgent"/>.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Shuts down this instance of <see cref="IAgent"/>.
        /// </summary>
        void Shutdown();

        /// <summary>
        /// Indicates to calling methods if <see cref="IAgent"/> has already been initialized.
        /// </summary>
        bool Initialized { get; }

        /// <summary>
        /// Event notification signaling the closing of the agent.
        /// </summary>
        event EventHandler<EventArgs> Closing;

        /// <summary>
        /// Event notification signaling the successful initialization of the agent.
        /// </summary>
        event EventHandler<EventArgs> Ready;
    }

    /// <summary>
    /// Contract registered with MEF to allow access to the server side.
    /// </summary>
    public interface IServerExtensionProvider
    {
        /// <summary>
        /// Gets the extension.
        /// </summary>
        IServerExtension GetExtension();
    }

    /// <summary>
    /// Provides details about the application, its licence usage and its backups.
    /// </summary>
    public interface IApplicationDetails
    {
        /// <summary>
        /// Returns a list of instance counts; the contract does not say whether an empty list or
        /// null means none.
        /// </summary>
        List<SystemInstanceCountDetails> FetchInstanceCountDetails();

        /// <summary>
        /// Despite the name, this returns licence data for the application, not a plain size value.
        /// </summary>
        ApplicationLicenseData FetchApplicationSize();

        /// <summary>
        /// Returns the automatic backup details; no parameters, so implementers choose which system
        /// these describe.
        /// </summary>
        AutoBackupDetails FetchAutoBackupDetails();

        /// <summary>
        /// The isNew flag tells the implementer whether the schedule is being created or changed;
        /// the returned string is left to the implementer to define, and callers must read it by
        /// that implementer's convention.
        /// </summary>
        string UpdateBackupSchedule(BackupScheduleWrapper schedule, PeSystemWrapper peSystemWrapper, bool isNew);
    }

    /// <summary>
    /// Defines a broad contract for migrating data
    /// </summary>
    public interface IMigrationData
    {
        /// <summary>
        /// Indicates whether the data can be migrated between the given versions.
        /// </summary>
        /// <param name="fromVersion">From version.</param>
        /// <param name="toVersion">To version.</param>
        bool CanMigrate(Version fromVersion, Version toVersion);

        /// <summary>
        /// Performs the data migration.
	    /// </summary>
        /// <returns>a list of metadata objects that provides information about what did or did not get migrated for accounting purposes. </returns>
        List<MigrationSummary> MigrateData();
    }

    /// <summary>
    /// Describes an implementer that will allow the 
    /// password protection of data.
    /// </summary>
    public interface IProtectData
    {
        /// <summary>
        /// Indicates whether the protection can be executed.
        /// </summary>
        /// <param name="entityKey">The entity key.</param>
        bool CanExecute(long entityKey = 0);

        /// <summary>
        /// Performs a password protection method against data we store.
        /// </summary>
        /// <param name="newPassword">Represents to new password to be applied.</param>
        /// <param name="oldPassword">Represents an optional password.</param>
        /// <returns>The content that was updated.</returns>
        List<ContentData> Execute(string newPassword, string oldPassword);

        /// <summary>
        /// Perform post execution cleanup.
        /// </summary>
        /// <param name="updatedContentInfo">The content updated during execute.</param>
        /// <param name="isEnablePassword">Indicates whether the password is being enabled.</param>
        /// <param name="newPassword">The new password.</param>
	    void PostExecute(List<ContentData> updatedContentInfo, bool isEnablePassword, string newPassword= "");

        /// <summary>
        /// Checks a password provided against the entity given by <paramref name="key"/>.
        /// </summary>
	    bool VerifyPassword(string password, long key = 0);
	}

    /// <summary>
    /// Specifies a common meta-data model for all custom types.  We use this meta-data 
    /// to discover the custom types from a service (MEF) based provider.
    /// </summary>
    public interface IExtensionMetadata
    {
        /// <summary>
        /// The timing of the custom behavior.
        /// </summary>
        string Stage { get; }

        /// <summary>
        /// Optional property that declares additional meta-data about the participant.
        /// i.e. server side or UI based.
        /// </summary>
        string Participant { get; }

        /// <summary>
        /// The custom type that this metadata describes.
        /// </summary>
        Type ExtensionTarget { get; }

        /// <summary>
        /// The name of the extension.
        /// </summary>
        string Name { get; }
    }
}
