/*
 * Represents one system node in the persisted tree, with header text, creator and modifier stamps,
 * security flags and an offline access password. Each instance creates its own database under a
 * generated namespace when it is constructed or read, and deletes that database on eviction.
 * Header updates first check for exclusive locks on that namespace, then lock the root, stamp the
 * modification time and user, and apply each change. Changes to the two security flags are written
 * to the audit provider, and other changes go to the base update. The offline password is checked
 * against a stored hash and a per-session copy keyed by the node key, while changes to the
 * password itself go through a broker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using JaldeMex.ProcessExpert.Systems.Source.Messages;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;

namespace JaldeMex.ProcessExpert.Systems
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    [Persistible(Global = true)]
    public class PeSystem : Node
    {
        /// <summary>
        /// Serves as the prefix seed when GenerateIdentifier makes a new namespace, and is the
        /// entity type that GetEntityStringResource returns for audit records.
        /// </summary>
        public const string EntityStringResource = "System";

        /// <summary>
        /// Name of the database that belongs to this system; only CreateDatabase assigns it.
        /// </summary>
        [Persistent]
        private string @namespace;

        [Persistent]
        private string description;

        [Persistent]
        private string market;

        [Persistent]
        private string customer;

        [Persistent]
        private string site;

        [Persistent]
        private string createdBy;
        [Persistent]

        private DateTime creationDateTime;

        [Persistent]
        private string modifiedBy;
        [Persistent]

        private DateTime modificationDateTime;

        [Persistent]
        private string changeDescription;

        /// <summary>
        /// Stored hash of the offline password. Null or whitespace means no password is stored,
        /// which is the test IsSystemOfflineSecurityEnabled uses.
        /// </summary>
        [Persistent]
        private string accessPhraseHash;

        [Persistent]
        private bool enforceSecurity;

        [Persistent]
        private bool enforceOfflineSecurity;

        [Persistent]
        private bool isControlEntityProtected;

        [DataMember]
        [Persistent]
        public string Namespace
        {
            get { return @namespace; }
            private set
            {
                // The same pattern holds for every property here: OnModified is raised with the
                // new and old values only when the value really changes, so assigning the current
                // value records nothing.
                if(Namespace != value)
                {
                    var old = @namespace;
                    @namespace = value;
                    OnModified("Namespace", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string Description
        {
            get { return description; }
            private set
            {
                if(Description != value)
                {
                    var old = description;
                    description = value;
                    OnModified("Description", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string Market
        {
            get { return market; }
            private set
            {
                if(Market != value)
                {
                    var old = market;
                    market = value;
                    OnModified("Market", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string Customer
        {
            get { return customer; }
            private set
            {
                if(Customer != value)
                {
                    var old = customer;
                    customer = value;
                    OnModified("Customer", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string Site
        {
            get { return site; }
            private set
            {
                if(Site != value)
                {
                    var old = site;
                    site = value;
                    OnModified("Site", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string CreatedBy
        {
            get { return createdBy; }
            private set
            {
                if(CreatedBy != value)
                {
                    var old = createdBy;
                    createdBy = value;
                    OnModified("CreatedBy", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public DateTime CreationDateTime
        {
            get { return creationDateTime; }
            private set
            {
                if(CreationDateTime != value)
                {
                    var old = creationDateTime;
                    creationDateTime = value;
                    OnModified("CreationDateTime", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string ModifiedBy
        {
            get { return modifiedBy; }
            private set
            {
                if(ModifiedBy != value)
                {
                    var old = modifiedBy;
                    modifiedBy = value;
                    OnModified("ModifiedBy", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public DateTime ModificationDateTime
        {
            get { return modificationDateTime; }
            private set
            {
                if(ModificationDateTime != value)
                {
                    var old = modificationDateTime;
                    modificationDateTime = value;
                    OnModified("ModificationDateTime", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string ChangeDescription
        {
            get { return changeDescription; }
            private set
            {
                if(ChangeDescription != value)
                {
                    var old = changeDescription;
                    changeDescription = value;
                    OnModified("ChangeDescription", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string AccessPhraseHash
        {
            get { return accessPhraseHash; }
            // This setter is public, unlike the header setters, so code outside the class can
            // overwrite the stored hash directly.
            set
            {
                if(AccessPhraseHash != value)
                {
                    var old = accessPhraseHash;
                    accessPhraseHash = value;
                    OnModified("AccessPhraseHash", value, old);
                }
            }
        }

        /// <summary>
        /// Set only by the constructor that takes a parent, and copied into the NewSystemCreated
        /// event that CreateDatabase publishes.
        /// </summary>
        private bool IsNewSystemCreation { get; set; }

        /// <summary>
        /// Queries every persisted system from the current data provider on each access. It is used
        /// both to pick a unique namespace and to check identifier uniqueness on rename.
        /// </summary>
        public static IEnumerable<PeSystem> All
        {
            get
            {
                return SvcExecutionContext.Current.DataProvider.All<PeSystem>();
            }
        }

        public static IEnumerable<SystemSettings> AllSystemSettings
        {
            get
            {
                return SvcExecutionContext.Current.DataProvider.All<SystemSettings>();
            }
        }

        [DataMember]
        [Persistent]
        public bool EnforceSecurity
        {
            get
            {
                return enforceSecurity;
            }
            set
            {
                if (enforceSecurity != value)
                {
                    var old = enforceSecurity;
                    enforceSecurity = value;
                    OnModified("EnforceSecurity", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public bool EnforceOfflineSecurity
        {
            get
            {
                return enforceOfflineSecurity;
            }
            set
            {
                if (enforceOfflineSecurity != value)
                {
                    var old = enforceOfflineSecurity;
                    enforceOfflineSecurity = value;
                    OnModified("EnforceOfflineSecurity", value, old);
                }
            }
        }

        [DataMember]
        [Persistent]
        public bool IsControlEntityProtected
        {
            // This flag is not in the CanUpdate list, so update requests for it are decided by the
            // base class.
            get
            {
                return isControlEntityProtected;
            }
            set
            {
                if (isControlEntityProtected != value)
                {
                    var old = isControlEntityProtected;
                    isControlEntityProtected = value;
                    OnModified("IsControlEntityProtected", value, old);
                }
            }
        }

        /// <summary>
        /// Builds a system without a parent. IsNewSystemCreation stays false and no creation
        /// notification is sent, but a database is still created and its event is published.
        /// </summary>
        internal PeSystem(string identifier)
            : base(identifier, null)
        {
            // One reading of the clock feeds both stamps, so a new system starts with creation and
            // modification times that are equal.
            CreationDateTime = ModificationDateTime = DateTime.Now;
			// Formatting with the invariant culture turns the session user into a string, and a
			// null user becomes an empty string.
			CreatedBy = string.Format(CultureInfo.InvariantCulture, "{0}", SvcExecutionContext.Current.Info.Session.User);
            EnforceSecurity = true;
            ApplyOfflineSecurity();
            CreateDatabase();
        }

        internal PeSystem(string identifier, Group parent)
            : base(identifier, parent)
        {
            // This must be set before CreateDatabase runs, because the NewSystemCreated event
            // copies it at that point.
            IsNewSystemCreation = true;
            CreationDateTime = ModificationDateTime = DateTime.Now;
			CreatedBy = string.Format(CultureInfo.InvariantCulture, "{0}", SvcExecutionContext.Current.Info.Session.User);
            EnforceSecurity = true;
            ApplyOfflineSecurity();
            CreateDatabase();
            // Creation is announced only after the database exists and its event has been
            // published.
            NotifyCreation();
        }

        /// <summary>
        /// The password is changed on the control files first. Only if that succeeds are the
        /// session copy and the hash replaced; on failure both keep their old values and false is
        /// returned.
        /// </summary>
        public bool StoreSystemOfflineSecurityPassword(ManageSystemOfflinePasswordResult result, string newPassword, string oldPassword = "")
        {
            bool passwordSet = false;

            if (ChangePassword(result, newPassword, oldPassword))
            {
                StoreSystemOfflineSecurityPasswordInSession(newPassword);
                AccessPhraseHash = SecurityHelper.ComputeHash(newPassword);
                passwordSet = true;
            }
            return passwordSet;
        }

        public void StoreSystemOfflineSecurityPasswordInSession(string password)
        {
            // The session copy is keyed by the node key string, which is the same key that
            // RetrieveSessionPassword and ClearSystemSessionPassword use.
            SessionPasswordSystemHelper.StoreSystemSessionPassword(Key.ToString(), EncryptorRsa.StringToSecureString(password));
        }

        public bool IsSystemGlobalTemplateSecured()
        {
            bool result;
            // A missing or unparseable configuration value makes TryParse leave result false, so
            // by default the system is treated as not secured.
            bool.TryParse(SvcExecutionContext.Current.ServiceHub.Configuration.GetParameterValue("secureContent", "IsSystemAndGlobalTemplateLevelSecured"), out result);
            return result;                    
        }

        public bool IsSystemOfflineSecurityEnabled()
        {
            // Offline security counts as on when either this session already holds the password or
            // a hash has been stored.
            return SessionPasswordSystemHelper.RetrieveSessionPassword(Key.ToString()) != null || !string.IsNullOrWhiteSpace(AccessPhraseHash);
        }

        public bool CanRequestSystemOfflinePassword()
        {
            // A password may be requested only while the session holds none for this system.
            return SessionPasswordSystemHelper.RetrieveSessionPassword(Key.ToString()) == null;
        }

        public bool VerifySystemOfflinePasswordFromHash(string password)
        {
            // When no hash is stored, comparing against null returns false, so no password
            // matches.
            return SecurityHelper.ComputeHash(password).Equals(AccessPhraseHash);
        }
        
        private void ApplyOfflineSecurity()
        {
            // At creation the offline flag copies the configured secureContent setting, and it can
            // later be changed through UpdateArgument.
            EnforceOfflineSecurity = IsSystemGlobalTemplateSecured();
        }

        /// <summary>
        /// Picks a namespace that no existing system uses yet, creates the database under the
        /// configured cache path, and then announces it. Read calls this method too, so a read
        /// system receives a freshly generated namespace rather than the one it wrote.
        /// </summary>
        internal void CreateDatabase()
        {
            Namespace = Helper.GenerateIdentifier(All.Select(s => s.Namespace), EntityStringResource);

            var cachepath = SvcExecutionContext.Current.ServiceHub.Configuration.GetParameterValuePath(BrandingResourceMapper.CacheConfigSection, "db");

            SvcExecutionContext.Current.DataProvider.CreateDatabase(cachepath, Namespace, Namespace, "JaldeMex;System", "G*");
            // The event is published inside a scope opened for the new namespace, so handlers run
            // in the context of the new database rather than the caller's.
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(Namespace, SvcExecutionContext.Current.Info)
                .ExecuteRequest (() => {
                    var newSystemCreatedEvent = new NewSystemCreated(Namespace) { IsNewSystemCreation = IsNewSystemCreation };
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish (this, newSystemCreatedEvent);
                } );
        }

        /// <summary>
        /// Evicts the node, drops its database and announces the deletion. Then, if an active
        /// backup schedule belongs to this key, it announces that the schedule changed and evicts
        /// the schedule.
        /// </summary>
        public override void Evict()
        {
            base.Evict();
            SvcExecutionContext.Current.DataProvider.DeleteDatabase(Namespace);
            SvcExecutionContext.Current.ServiceHub.MessageBus.Publish (this, new SystemDeletionNotification());

            var backup = BackupSchedule.AllActiveBackups?.FirstOrDefault(b => b.SystemKey == Key);
			if(backup != null)
			{
				// RaiseBackupScheduleChanged looks the schedule up again by key, so it is called
				// while the schedule is still active, before backup.Evict.
				RaiseBackupScheduleChanged();
				backup.Evict();
			}
        }

        private void RaiseBackupScheduleChanged()
        {
            var schedule = BackupSchedule.AllActiveBackups.FirstOrDefault(b => b.SystemKey == Key);
            if (schedule != null)
            {
                // The schedule is the sender, and the event carries its system key so that
                // listeners can find the affected system.
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(schedule, new BackupScheduleChanged(schedule.SystemKey));
            }
        }

        public void GenerateReport(ReportFeedbackReply reply)
        {
            ReportGenerator reportGenerator = new ReportGenerator();
            // Only the exact lowercase value "pdf" selects the PDF builder. Any other value, such
            // as "PDF" or "docx", produces a Word report.
            if(reply.SystemReportDetails.FileFormat != "pdf")
            {
                reportGenerator.GenerateReport(new WordReportBuilder(reply, this));
            }
            else
            {
                reportGenerator.GenerateReport(new PdfReportBuilder(reply, this));
            }
            
        }

        #region CanUpdate and Update
        /// <summary>
        /// Seven header and security expressions are always accepted here with an empty reason. Any
        /// other expression, Identifier included, is left to the base class, which sets the reason.
        /// </summary>
        public override bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
		{
			reasonNotUpdate = string.Empty;

			switch(args.Expression)
			{
			    case "Description":
					return true;
			    case "Customer":
					return true;
			    case "Market":
					return true;
                case "Site":
                    return true;
                case "ChangeDescription":
                    return true;
                case "EnforceSecurity":
                    return true;
                case "EnforceOfflineSecurity":
                    return true;
                default:
					return base.CanUpdate(args, out reasonNotUpdate);
			}
		}

		/// <summary>
		/// If the namespace is locked exclusively, VerifyLocks runs and throws when it finds
		/// database-scope exclusive locks; if it finds none, the update is silently skipped.
		/// Otherwise the root is locked, the stamps are refreshed and the single argument is
		/// applied.
		/// </summary>
		public override void Update(UpdateArgs args)
		{
			try
			{
                if (Namespace.IsLockedExclusive())
                {
                    VerifyLocks();
                }
                else
                {
                    NotifyHeaderUpdate();

                    // The root is locked before any field changes, so a lock failure leaves the
                    // modification stamps untouched.
                    Root.Instance.LockForModification(Root.Instance.Identifier);

                    ModificationDateTime = DateTime.Now;
                    ModifiedBy = string.Format(CultureInfo.InvariantCulture, "{0}", SvcExecutionContext.Current.Info.Session.User);

                    UpdateArgument(args);
                }
            }
			catch (IdentifierNotValidException ex)
			{
				// The failure is reported to clients and the exception is rethrown unchanged to
				// the caller.
				this.NotifyFailureUpdate(args, ex.Message);
				throw;
			}
            catch (ConcurrentUsageException ex)
            {
                this.NotifyFailureUpdate(args, ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Works like Update, but one lock and one set of stamps cover the whole batch. Arguments
        /// are applied in list order, and any already applied stay applied if a later one throws.
        /// </summary>
        public void UpdateProperties(List<UpdateArgs> args)
        {
            try
            {
                if (Namespace.IsLockedExclusive())
                {
                    VerifyLocks();
                }
                else
                {
                    NotifyHeaderUpdate();

                    Root.Instance.LockForModification(Root.Instance.Identifier);

                    ModificationDateTime = DateTime.Now;
                    ModifiedBy = string.Format(CultureInfo.InvariantCulture, "{0}", SvcExecutionContext.Current.Info.Session.User);

                    foreach (UpdateArgs argument in args)
                    {
                        UpdateArgument(argument);
                    }
                }
            }
            catch (IdentifierNotValidException ex)
            {
                // Failures are always reported against the first argument, whichever argument
                // actually failed.
                this.NotifyFailureUpdate(args[0], ex.Message);
                throw;
            }
            catch (ConcurrentUsageException ex)
            {
                this.NotifyFailureUpdate(args[0], ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Records the current value into args.OldValue before assigning the new one, so that the
        /// audit record and the base update both see the pair. Values are cast directly to string
        /// or bool, and an expression not listed in the switch changes nothing here before it
        /// reaches the base update.
        /// </summary>
        private void UpdateArgument(UpdateArgs args)
        {
            switch (args.Expression)
            {
                case "Description":
                    args.OldValue = Description;
                    Description = (string)args.NewValue;
                    break;
                case "Customer":
                    args.OldValue = Customer;
                    Customer = (string)args.NewValue;
                    break;
                case "Market":
                    args.OldValue = Market;
                    Market = (string)args.NewValue;
                    break;
                case "Site":
                    args.OldValue = Site;
                    Site = (string)args.NewValue;
                    break;
                case "ChangeDescription":
                    args.OldValue = ChangeDescription;
                    ChangeDescription = (string)args.NewValue;
                    break;
                case "Identifier":
                {
                    // The new name is checked against the identifiers of every other system.
                    // Validation runs before any assignment, so if it throws, both Identifier and
                    // OldValue are left as they were.
                    Helper.ValidateIdentifier(All.Except(new[] { this }).Select(g => g.Identifier), (string)args.NewValue);
                    args.OldValue = Identifier;
                    Identifier = (string)args.NewValue;
                    // Backup schedule listeners are told about the rename because the schedule is
                    // tied to this system.
                    RaiseBackupScheduleChanged();
                    break;
                }
                case "EnforceSecurity":
                {
                    args.OldValue = EnforceSecurity;
                    EnforceSecurity = (bool)args.NewValue;
                    break;
                }
                case "EnforceOfflineSecurity":
                {
                    args.OldValue = EnforceOfflineSecurity;
                    EnforceOfflineSecurity = (bool)args.NewValue;
                    break;
                }

            }

            // Only the two security flags are audited here. Their bool values turn into "True" or
            // "False" through ToString, which is why the message compares against "True".
            if (args.Expression.Equals("EnforceSecurity"))
            {
                var data = new ActionData()
                {
                    Attribute = args.Expression,
                    Entity = TrimPath(Path),
                    EntityType = GetEntityStringResource(),
                    OldValue = args.OldValue.ToString(),
                    NewValue = args.NewValue.ToString(),
                    Action = "Update"
                };

                // For example, if NewValue is true, data.NewValue is "True" and the message reads
                // "Controller Access Password at Creation is Enabled".
                data.Message = string.Format(CultureInfo.InvariantCulture, "{0} is {1}", "Controller Access Password at Creation", data.NewValue == "True" ? "Enabled" : "Disabled");
                SvcExecutionContext.Current.AuditProvider.Record(data);
                NotificationHelper.SendCompletionStatus(TrailState.Success);
            }
            else if (args.Expression.Equals("EnforceOfflineSecurity"))
            {
                var data = new ActionData()
                {
                    Attribute = args.Expression,
                    Entity = TrimPath(Path),
                    EntityType = GetEntityStringResource(),
                    OldValue = args.OldValue.ToString(),
                    NewValue = args.NewValue.ToString(),
                    Action = "Update"
                };

                data.Message = string.Format(CultureInfo.InvariantCulture, "{0} is {1}", "System Access Password", data.NewValue == "True" ? "Enabled" : "Disabled");
                SvcExecutionContext.Current.AuditProvider.Record(data);
                // Turning offline security on also turns on EnforceSecurity and notifies clients
                // of it, though this second change gets no audit record of its own. Turning
                // offline security off leaves EnforceSecurity unchanged.
                if((bool)(args.NewValue) && !EnforceSecurity)
                {
                    EnforceSecurity = true;
                    NotificationHelper.SendNotification("Update", Path,
                            string.Format(CultureInfo.InvariantCulture, "{0} is {1}",
                                "Controller Access Password at Creation",
                                "Enabled"));
                }
                NotificationHelper.SendCompletionStatus(TrailState.Success);
            }
            else
            {
                // Every other expression reaches the base update, including the header fields that
                // the switch above has already assigned.
                base.Update(args);
            }
        }

        /// <summary>
        /// Clearing is done by setting an empty password through the broker. Only when that
        /// succeeds are the hash nulled and the session copy removed.
        /// </summary>
        public bool ClearSystemPassword(ManageSystemOfflinePasswordResult result, string currentPassword = "")
        {
			bool passwordCleared = false;
			
            if (ChangePassword(result, string.Empty, currentPassword))
            {
				AccessPhraseHash = null;
                SessionPasswordSystemHelper.ClearSystemSessionPassword(Key.ToString());
                passwordCleared = true;
			}
            return passwordCleared;
		}

        public bool ChangePassword(ManageSystemOfflinePasswordResult result, string newPassword, string oldPassword = "")
        {
            // The broker applies the change to the control files and fills in result; its boolean
            // return decides whether the callers change the stored hash.
            return ControlPasswordSetterBroker.Instance.SetOrClearPasswordOnControlFiles(this, result, newPassword, oldPassword);
        }

        public void ForgotOfflinePassword(ResultObject<string> result)
        {
            ControlPasswordSetterBroker.Instance.ForgotSystemOfflineSecurityPassword(this, result);
        }
        
        #endregion CanUpdate and Update

        public override void Committed(EntityState state)
        {
            // Commit notifications for systems are forwarded to Root along with the entity state.
            Root.SystemCommited(this, state);
        }

        internal void VerifyLocks()
        {
            // Only exclusive locks at database scope count. They are grouped by Remarks without
            // regard to case, so two locks marked "abc" and "ABC" count as a single owner.
            var owners = SvcExecutionContext.Current.LockProvider.GetLocks(Namespace)
                .Where(l => l.Mode == LockMode.Exclusive && l.Scope == LockScope.Database)
                .GroupBy(l => l.Remarks, StringComparer.OrdinalIgnoreCase)
                .Select(grp => grp.First())
                .Select(l => new { owner = l.Owner, userId = l.Remarks }).ToList();

            if (owners.Any())
            {
                // With several owners, each one is shown as user@host, or by its remark when the
                // lock carries no user name. For example, two owners give a message ending in
                // "locked for u1@h1,u2@h2."
                if (owners.Count > 1)
                {
                    var ownerList = owners.Select(e => string.IsNullOrEmpty(e.owner.GetUserForLock()) ? e.userId : string.Format(CultureInfo.InvariantCulture, "{0}@{1}",e.owner.GetUserForLock(),e.owner.GetClientHostForLock())).ToList();
                    var ownerHint = string.Join(",", ownerList);
                    var message = string.Format(CultureInfo.InvariantCulture, "The object {0} is currently locked for {1}.\nPlease try again later.", Identifier, ownerHint);
                    throw new ConcurrentUsageException(new LockDetails { Message = message, EntityIdentifier = Identifier, DatabaseNamespace = "Global", SystemName = "Global" });
                }
                // With exactly one owner, the message leaves out the name, and the user and host
                // go into the lock details instead. With no owners the method returns without
                // throwing.
                var msg = string.Format(CultureInfo.InvariantCulture, "The object {0} is currently locked.\nPlease try again later.", Identifier);
                throw new ConcurrentUsageException(new LockDetails { Message = msg ,EntityIdentifier = Identifier, DatabaseNamespace = "Global", SystemName = "Global", User = owners.First().owner.GetUserForLock(), ClientHost = owners.First().owner.GetClientHostForLock() });
            }
        }

        internal override string GetEntityStringResource()
        {
            return EntityStringResource;
        }

        /// <summary>
        /// Filled by Read from the "Path" entry, and not written back by Write.
        /// </summary>
        public string TempPath { get; set; }

        #region IExtensibleDataObject Members

        public override void Write(Data.Externalization.IWriter writer)
        {
            // After the base entries, only the header text, the creator and the modifier stamps
            // are written. Site, CreationDateTime, the security flags and the hash are not
            // exported.
            base.Write(writer);

            writer.Write("Namespace", Namespace);
            writer.Write("Description", Description);
            writer.Write("Market", Market);
            writer.Write("Customer", Customer);
            writer.Write("CreatedBy", CreatedBy);
            writer.Write("ModifiedBy", ModifiedBy);
            writer.Write("ModificationDateTime", ModificationDateTime);
            writer.Write("ChangeDescription", ChangeDescription);

        }

        public override void Read(Data.Externalization.IReader reader)
        {
            base.Read(reader);

            // Namespace is written out but not read back here, because CreateDatabase at the end
            // generates a new one.
            TempPath = reader.Read<string>("Path");
            Description = reader.Read<string>("Description");
            Market = reader.Read<string>("Market");
            Customer = reader.Read<string>("Customer");
            // Passing the current values as defaults means that a missing CreatedBy or
            // ModificationDateTime entry keeps the value set by the constructor.
            CreatedBy = reader.Read<string>("CreatedBy", CreatedBy);
            ModifiedBy = reader.Read<string>("ModifiedBy");
            ModificationDateTime = reader.Read<DateTime>("ModificationDateTime", ModificationDateTime);
            ChangeDescription = reader.Read<string>("ChangeDescription");

            CreateDatabase();
        }

        public bool VerifyPassword(string password)
        {
            return VerifySystemOfflinePasswordFromHash(password);
        }

        /// <summary>
        /// Returns true only when the global offline setting and this system's flag disagree. For
        /// example, if the setting is on and EnforceOfflineSecurity is false the result is true,
        /// and if both are on the result is false.
        /// </summary>
        public bool CanExecuteManagePassword()
        {
            bool result = false;
            if (OfflinePasswordHelper.IsOfflineSecuritySettingEnabled())
            {
                result = !EnforceOfflineSecurity;
            }
            else
            {
                result = EnforceOfflineSecurity;
            }
            return result;
        }
        #endregion
    }
}
