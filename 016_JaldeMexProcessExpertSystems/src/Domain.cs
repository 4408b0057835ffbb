/*
 * Backs up a system's database directory into a password-protected zip archive with an .sbf
 * extension, and restores such an archive into a newly created system. It also provides the
 * session and lock checks that gate exclusive operations on a system. A backup writes two XML
 * catalogs into the database directory, zips the whole directory next to it and reports progress
 * through notifications. A restore creates a system under a group, extracts the archive into its
 * directory and applies the archived system catalog back onto its properties. Both run with the
 * database dismounted and keep a per-caller cancel flag, which the zip progress handlers poll and
 * which CancelBackup and CancelRestore set.
 */
using System;
using System.Reflection;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Security;
using System.Security.Permissions;
using System.Globalization;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Linq;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Ionic.Zip;
using Ionic.Zlib;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices.Session;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.Data.Sql;
using Result = JaldeMex.ProcessExpert.Data.Sql.Result;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Domain extension.
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE2002:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
    public static class Domain
    {
        /// <summary>
        /// x referehnece file.
        /// </summary>
        public const string XRefsFileName = "xrefs.xml";

        /// <summary>
        /// system catalog file.
        /// </summary>
        public const string SystemCatalogFileName = "systemcatalog.xml";

        /// <summary>
        /// cancelation holder to handle cancellation of back up in case client send abort request.
        /// </summary>
        private static readonly IDictionary<Guid, bool> CancelationHolder = new ConcurrentDictionary<Guid, bool>();

        /// <summary>
        /// Per-thread progress state shared by the save and extract handlers. Index 0 is the last
        /// byte percentage seen for the current entry, 1 the number of entries already processed,
        /// and 2 the entry total. Being ThreadStatic, operations on other threads each keep their
        /// own copy.
        /// </summary>
        [ThreadStatic]
        private static int[] progress = null;

        /// <summary>
        /// Number of processed entries between two progress notifications, recomputed whenever the
        /// per-entry percentage changes.
        /// </summary>
        [ThreadStatic]
        private static int interval = 0;

        /// <summary>
        /// The percentage shown in the next notification. It is reset to 5 when saving or
        /// extracting starts and raised by 5 after each notification, so reports run 5, 10, and so
        /// on up to 95 before the final 100 message.
        /// </summary>
        [ThreadStatic]
        private static int count = 0;

        /// <summary>
        /// Gets or sets the cancelation token.
        /// </summary>
        /// <value>The cancelation token.</value>
        private static bool CancelationToken
        {
            // The flag is keyed by the caller of the current service call (the client's frame), so
            // the cancel its dialog sends reaches the backup or restore it started, and concurrent
            // ones of other callers each keep their own flag. Reading it throws if no value was
            // stored for this caller, so each operation sets it to false before anything reads it.
            get { return CancelationHolder[SvcExecutionContext.Current.Info.CallerId]; }

            // Writing adds or overwrites this caller's entry, which is how Backup and Restore make
            // the getter usable before the zip handlers read it.
            set { CancelationHolder[SvcExecutionContext.Current.Info.CallerId] = value; }
        }

        /// <summary>
        /// Cast with "as", so this is null when the current data provider is not this Context type,
        /// and calls made through it would then throw.
        /// </summary>
        private static JaldeMex.ProcessExpert.Data.Context Context { get { return SvcExecutionContext.Current.DataProvider as JaldeMex.ProcessExpert.Data.Context; } }

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        /// <returns>Version of the assembly.</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        private static string GetAssemblyVersion()
        {
            // Reads the file version from the assembly's file on disk; DoBackup writes it into the
            // archive comment as the "PES Version" line.
            return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        }

        /// <summary>
        /// Gets information about users currently working on a system.
        /// </summary>
        /// <param name="system">The system to examine.</param>
        /// <returns>The users currently working on a system.</returns>
        internal static IEnumerable<IUser> GetSystemUsers(PeSystem system)
        {
            // Pairs every active session with each of its frame sessions and keeps pairs whose
            // frame database matches the system namespace, ignoring case. It returns each user
            // once, even when they have several matching frames or sessions. The query is
            // deferred, so sessions are read only when the caller enumerates it.
            return (from a in
                       from session in SvcExecutionContext.Current.ServiceHub.SessionManager.ActiveSessions
                       from frame in session.ActiveFrameSessions
                       select new { session, frame }
                   where string.Equals(a.frame.Database, system.Namespace, StringComparison.OrdinalIgnoreCase)
                   select a.session.User).Distinct();
        }

        /// <summary>
        /// Acquires exclusive access to system. It checks to see if there is another
        /// client other than the one acting as server, the  operation is considered as exclusive.
        /// </summary>
        /// <param name="system">The system to lock.</param>
        /// <param name="clientGuid">The client unique identifier.</param>
        /// <param name="validateSystemFramesInSessions">if set to <c>true</c> check for system frames in session.</param>
        /// <param name="verifySystemLock">if set to <c>true</c> [verify system lock].</param>
        internal static void AcquireExclusiveSystemAccessForOfflineSecurityChange(PeSystem system, Guid clientGuid, bool validateSystemFramesInSessions, bool verifySystemLock = true)
        {
            // With frame validation on, only main-client sessions are inspected, and the first one
            // holding a frame on this system's database throws. The message says whether the
            // caller's own client (matched by clientGuid) or another client holds it. The
            // namespace comparison here is case-sensitive, unlike in GetSystemUsers.
            if (validateSystemFramesInSessions)
            {
                foreach (ClientSession session in from x in
                                                      SvcExecutionContext.Current.ServiceHub.SessionManager.ActiveSessions.OfType<ClientSession>()
                                                  where ClientType.MainClient.Equals(x.ClientType)
                                                  select x)
                {
                    if (session.ActiveFrameSessions.Any(x => x.Database.Equals(system.Namespace)))
                    {
                        if (clientGuid.Equals(session.ClientId))
                        {
                            throw new OfflineSecurityChangeException(
                                                                string.Format(CultureInfo.CurrentUICulture,
                                                                "Tabs of this system {0} are open in current client. \nPlease close them and try again. \nAlso see notification panel for any other operation is in progress and try after completion.",
                                                                system.Identifier));
                        }
                        else
                        {
                            throw new OfflineSecurityChangeException(
                                                                string.Format(CultureInfo.CurrentUICulture,
                                                                "Tabs of this system {0} are open in other clients. \nPlease close them and try again. \nAlso see notification panel for any other operation is in progress and try after completion.",
                                                                system.Identifier));
                        }
                    }
                }
            }
            else
            {
                // Without frame validation, the server must be down to one main client with only
                // its explorer tabs open, and optionally no lock may be held on the system.
                CheckActiveClients(true);
                if (verifySystemLock)
                {
                    system.VerifyLocks();
                }
            }
        }

        /// <summary>
        /// Throws unless the server has at most one main client and no system-server client, and
        /// that main client has no tab open beyond the permitted ones. When manageSystemPassword is
        /// true, the allowed frame names are Notification, SystemsExplorer and Logical Frame;
        /// otherwise TemplateExplorer (any case) replaces SystemsExplorer. For example, frames
        /// Notification and SystemsExplorer pass with the default, while adding any other tab
        /// throws.
        /// </summary>
        public static void CheckActiveClients(bool manageSystemPassword = true)
        {
            List<ClientSession> sessions = SvcExecutionContext.Current.ServiceHub.SessionManager.ActiveSessions.OfType<ClientSession>()
                    .Where(x => ClientType.MainClient.Equals(x.ClientType)).ToList();
            if (sessions.Count > 1)
            {
                throw new OfflineSecurityChangeException("Other clients are connected to the system server. \nPlease close all other clients and try again. \nAlso see notification panel for any other operation is in progress and try after completion.");
            }

            // A single connected system-server client is enough to refuse the operation, even when
            // no main client is connected.
            if (SvcExecutionContext.Current.ServiceHub.SessionManager.ActiveSessions.OfType<ClientSession>().Where(x => ClientType.SystemServerClient.Equals(x.ClientType)).ToList().Any())
            {
                throw new OfflineSecurityChangeException("Other clients are connected to the system server. \nPlease close all other clients and try again. \nAlso see notification panel for any other operation is in progress and try after completion.");
            }

            // With zero main clients this is null, so no tab check is made and the method returns
            // without error.
            ClientSession currentSession = sessions.FirstOrDefault();

            if (currentSession != null)
            {
                List<IFrameSession> frames = currentSession.ActiveFrameSessions;

                if (manageSystemPassword)
                {
                    // Frame names are compared case-sensitively here; only TemplateExplorer in the
                    // other branch ignores case.
                    if (frames.Any(frame => !frame.Name.Equals("Notification") && !frame.Name.Equals("SystemsExplorer") && !frame.Name.Equals("Logical Frame")))
                    {
                        throw new OfflineSecurityChangeException("Tabs other than Systems Explorer are open. \nPlease close all other tabs and try again. \nAlso see notification panel for any other operation is in progress and try after completion.");
                    }
                }
                else
                {
                    if (frames.Any(frame => !frame.Name.Equals("Notification") && !frame.Name.Equals("TemplateExplorer", StringComparison.OrdinalIgnoreCase) && !frame.Name.Equals("Logical Frame")))
                    {
                        throw new OfflineSecurityChangeException("Tabs other than Global Template Explorer are open.\nPlease close all other tabs and try again. \nAlso see notification panel for any other operation is in progress and try after completion.");
                    }
                }
            }
        }

        /// <summary>
        /// Acquires exclusive access to system. It checks to see if there is another
        /// client other than the one acting as server, the  operation is considered as exclusive.
        /// </summary>
        /// <param name="system">The system to lock.</param>
        /// <param name="purpose">The reason the system to be locked.</param>
        internal static void AcquireExclusiveSystemAccess(PeSystem system, string purpose)
        {
            // Lock verification runs first, so an existing lock fails before any session is
            // examined.
            system.VerifyLocks();
            string clientIP = string.Empty;
            string userName = string.Empty;
            bool check = false;
            List<ClientSession> ClientSessions = SvcExecutionContext.Current.ServiceHub.SessionManager.ActiveSessions.OfType<ClientSession>().ToList();
            if (ClientSessions.Count > 0)
            {
                
                foreach (var session in ClientSessions)
                {
                    // A session counts as busy when any of its active invocations has this
                    // system's namespace as its value. When several sessions qualify, the host and
                    // login of the last one scanned end up in the exception.
                    if (session.GetActiveInvocations().Where(l => l.Value == system.Namespace).Count() > 0)
                    {
                        check = true;
                        clientIP = session.ClientHostName;
                        userName = session.User.LoginId;
                    }
                }
            }
            if (check)
            {
                string customMessage = string.Format(CultureInfo.InvariantCulture, "The object {0} is currently locked. \n Please try again later.", system.Identifier);
                
                LockDetails lockdata = new LockDetails();
                lockdata.SystemName = system.Identifier;
                lockdata.DatabaseNamespace = system.Namespace;
                lockdata.Message = customMessage;
                lockdata.EntityIdentifier = system.Identifier;
                lockdata.User = userName;
                lockdata.ClientHost = clientIP;
                throw new ConcurrentUsageException(lockdata);
            }
            else
            {
                // When no session is busy, a blocking write lock on the whole database is
                // requested with the given purpose; ReleaseExclusiveAccess drops the same scope
                // and mode. If the lock is refused, the exception carries the system's current
                // lock information.
                if (!Context.Lock(system.Namespace, LockScope.Database, LockMode.Write, LockType.Blocking, purpose, true))
                {
                    throw new ConcurrentUsageException(system.GetLockInfo(system.Identifier));
                }
            }
        }

        /// <summary>
        /// Releases the exclusive access to system.
        /// </summary>
        /// <param name="system">The system to unlock.</param>
        internal static void ReleaseExclusiveAccess(PeSystem system)
        {
            // Scope and mode must match those taken in AcquireExclusiveSystemAccess for the lock
            // to be released.
            Context.Unlock(system.Namespace, LockScope.Database, LockMode.Write);
        }

        /// <summary>
        /// Set System database version and execute back up.
        /// </summary>
        /// <param name="system">The system to backup.</param>
        /// <param name="description">The back up description.</param>
        /// <returns>System export file path with the extension ".sbf".</returns>
        /// <example>If back up was successful then export will return c:\temp\mysystem.sbf.</example>
        public static string Backup(PeSystem system, string description = null)
        {
            // Creates this caller's cancel entry before anything, including the zip progress
            // handler, reads it.
            CancelationToken = false;
            try
            {
                // hand off the system to other components to process
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(system, new BeforeSystemBackup(system.Namespace));

                // Database actions are suspended and the database dismounted before its directory
                // is zipped; the finally block resumes and remounts in every outcome.
                SvcExecutionContext.SuspendDatabaseActions(system.Namespace, "Back up");

                JaldeMex.ProcessExpert.Data.Context.DismountDatabase(system.Namespace);

                string file = DoBackup(system, description);

                // A finished backup whose client has disconnected is still reported with a Failed
                // completion status. A cancelled backup returns an empty string instead of the
                // file path.
                if (!CancelationToken && !SvcExecutionContext.Current.Info.Session.IsClientConnected)
                {
                    NotificationHelper.SendCompletionStatus(TrailState.Failed);
                }
                return CancelationToken ? string.Empty : file;
            }
            catch (Exception ex)
            {
                // Path.Substring(1) drops the leading character of the system path for the
                // notification. The exception is rethrown unchanged after the Failed status is
                // sent.
                NotificationHelper.SendNotification("Back up", system.Path.Substring(1), ex.Message, "System", false);
                NotificationHelper.SendCompletionStatus(TrailState.Failed, false);
                throw;
            }
            finally
            {
                // In this order, whether the backup succeeded, was cancelled or threw: the
                // caller's cancel entry is removed, actions are resumed, the database is remounted
                // and its write lock released.
                CancelationHolder.Remove(SvcExecutionContext.Current.Info.CallerId);
                SvcExecutionContext.ResumeDatabaseActions(system.Namespace);
                JaldeMex.ProcessExpert.Data.Context.MountDatabase(system.Namespace);
                Context.Unlock(system.Namespace, LockScope.Database, LockMode.Write);
            }
        }

        private static string DoBackup(PeSystem system, string description)
        {
            string identifier = system.Identifier;
            string database = system.Namespace;
            // The catalogs are written into the database directory itself, so Deflate zips them
            // along with the database files.
            string directory = Context.Directory(database);

            string XRefs = Path.Combine(directory, XRefsFileName);
            string catalog = Path.Combine(directory, SystemCatalogFileName);

            string user = SvcExecutionContext.Current.Info.Session.User.LoginId;
            // The "u" format gives "yyyy-MM-dd HH:mm:ssZ"; dropping the Z leaves the value written
            // to the archive comment.
            string dateTime = DateTime.Now.ToString("u", DateTimeFormatInfo.InvariantInfo).Replace("Z", string.Empty);
            string version = GetAssemblyVersion();

            // Dashes and colons are stripped for the file name, so a system "Plant" becomes "Plant
            // (yyyyMMdd HHmmss).sbf".
            string fileName = string.Format(CultureInfo.InvariantCulture, "{0} ({1}).sbf", identifier, dateTime.Replace(":", string.Empty).Replace("-", string.Empty));
            // The archive goes into the parent of the database directory, outside the folder being
            // zipped, so it is not added to itself.
            string file = Path.Combine(directory, "..", fileName);

            NotificationHelper.SendNotification("Back up", system.Path.Substring(1), "Resolving external references", "System", false);

            // Both catalog files must exist before Deflate runs, since it zips the directory as it
            // is at that moment.
            GenetageXRefsCatalog(XRefs, database);
            GenetageSystemCatalog(catalog, system, description);

            // Each pair becomes a "Name: value" comment line in this order; Inflate relies on the
            // version being the second line.
            var attrs = new List<Tuple<string, string>>
            {
                new Tuple<string, string>("System", identifier),
                new Tuple<string, string>("PES Version", version),
                new Tuple<string, string>("User", user),
                new Tuple<string, string>("DateTime", dateTime),
                new Tuple<string, string>("Description", description),
                new Tuple<string, string>("ProductName", BrandingResourceMapper.GetProductVariantNameforMigration())
            };

            NotificationHelper.SendNotification("Back up", system.Path.Substring(1), "Packaging system", "System", false);

            Deflate(directory, attrs, file);

            return file;
        }

        private static void GenetageXRefsCatalog(string path, string database)
        {
            // Produces one Template element per referenced template id. For example, template 7
            // used by entities 11 and 12 gives Id="7" and UsedBy "11, 12".
            IDictionary<long, XRef> XRefs = GetXReferences(database);

            XElement catalog = new XElement("Catalog"); 

            foreach (KeyValuePair<long, XRef> entry in XRefs)
            {
                XElement template = new XElement("Template");
                template.Add(new XAttribute("Id", entry.Key));
                template.Add(new XElement("Identifier", entry.Value.Identifier));
                template.Add(new XElement("Version", entry.Value.Version));
                template.Add(new XElement("Signature", entry.Value.Signature));
                template.Add(new XElement("UsedBy", String.Join<long>(", ", entry.Value.Usages)));
                catalog.Add(template);
            }

            // ValidateXRefsCatalog later reads the Identifier, Version and Signature children
            // written here.
            Save(new XDocument(catalog), path);
        }

        private static void GenetageSystemCatalog(string path, PeSystem system, string description)
        {
            // The element names written here are the ones ReadSystemCatalog reads back, so
            // renaming one breaks restoring archives made with this layout.
            XElement catalog = new XElement("Catalog");
            XElement sys = new XElement("System");
            sys.Add(new XAttribute("SystemName", system.Identifier));
            sys.Add(new XElement("Description", description));
            sys.Add(new XElement("Market", system.Market));
            sys.Add(new XElement("Customer", system.Customer));
            sys.Add(new XElement("Site", system.Site));
            sys.Add(new XElement("CreatedBy", system.CreatedBy));
            sys.Add(new XElement("CreationDateTime", system.CreationDateTime));
            sys.Add(new XElement("ModifiedBy", system.ModifiedBy));
            sys.Add(new XElement("ModificationDateTime", system.ModificationDateTime));
            sys.Add(new XElement("ChangeDescription", system.ChangeDescription));
            sys.Add(new XElement("EnforceSecurity", system.EnforceSecurity));
            sys.Add(new XElement("EnforceOfflineSecurity", system.EnforceOfflineSecurity));
            // The stored hash is put back onto the system during restore when offline security
            // ends up enabled.
            sys.Add(new XElement("AccessPhraseHash", system.AccessPhraseHash));
            catalog.Add(sys);
            Save(new XDocument(catalog), path);
        }

        /// <summary>
        /// Gets the system catalog.
        /// </summary>
        /// <param name="system">The system identifier to fill in.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "OK")]
        public static void GetSystemCatalog(PeSystem system)
        {
            // Direct cast, so a data provider of another type throws InvalidCastException here.
            JaldeMex.ProcessExpert.Data.Context context = (JaldeMex.ProcessExpert.Data.Context)SvcExecutionContext.Current.DataProvider;
            var Namespace = system.Namespace;
            string catalog = Path.Combine(context.Directory(Namespace), SystemCatalogFileName);
            // An archive without a system catalog leaves the system properties unchanged.
            if (!File.Exists(catalog))
            {
                return;
            }

            ReadSystemCatalog(system, catalog);
        }

        /// <summary>
        /// Fill the system properties from catalog.
        /// </summary>
        /// <param name="system">The system identifier to fill in.</param>
        /// <param name="catalog">Back up catalog.</param>
        private static void ReadSystemCatalog(PeSystem system, string catalog)
        {
            // Every child element of Catalog is treated as a system entry. A missing child such as
            // Market makes Element return null, and the following Value access throws.
            XDocument doc = XDocument.Load(catalog);
            List<UpdateArgs> arguments = new List<UpdateArgs>();
            foreach (var sys in doc.Element("Catalog").Elements())
            {
                // Each property becomes an update from the current value to the archived one. All
                // updates are applied together by UpdateProperties after the loop.
                string descr = sys.Element("Description").Value.ToString();
                arguments.Add(CreateArgument("Description", system.Description, descr));
                string market = sys.Element("Market").Value.ToString();
                arguments.Add(CreateArgument("Market", system.Market, market));
                string customer = sys.Element("Customer").Value.ToString();
                arguments.Add(CreateArgument("Customer", system.Customer, customer));
                string site = sys.Element("Site").Value.ToString();
                arguments.Add(CreateArgument("Site", system.Site, site));
                string chgdscr = sys.Element("ChangeDescription").Value.ToString();
                arguments.Add(CreateArgument("ChangeDescription", system.ChangeDescription, chgdscr));
                var secured = sys.Element("EnforceSecurity").Value.ToString();
                // bool.Parse accepts the "true"/"false" text that XElement wrote for the bool
                // values, in any case.
                arguments.Add(CreateArgument("EnforceSecurity", system.EnforceSecurity, bool.Parse(secured)));

                var op = bool.Parse(sys.Element("EnforceOfflineSecurity").Value.ToString());
                // When the offline security setting is enabled on this server, a system archived
                // without offline security gets it switched on anyway.
                if (OfflinePasswordHelper.IsOfflineSecuritySettingEnabled() && op != true)
                {
                    op = true;
                }
                if (op == true)
                {
                    // The hash is set directly on the system rather than through an update
                    // argument, and only when offline security will be on.
                    string AccessPhraseHash = sys.Element("AccessPhraseHash").Value.ToString();
                    system.AccessPhraseHash = AccessPhraseHash;
                }
                arguments.Add(CreateArgument("EnforceOfflineSecurity", system.EnforceOfflineSecurity, op));
            }
            // If Catalog has no child elements, an empty list is passed.
            system.UpdateProperties(arguments);
        }

        private static UpdateArgs CreateArgument(string expression, object oldValue, object newValue)
        {
            // Carries both values, so UpdateProperties receives the old value alongside the new
            // one.
            return new UpdateArgs() { Expression = expression, OldValue = oldValue, NewValue = newValue };
        }

        private static IDictionary<long, XRef> GetXReferences(string database)
        {
            Dictionary<long, XRef> XRefs = new Dictionary<long, XRef>();

            // Gathers every cross-reference row for the system and groups the rows by template id.
            using (Statement select = Context.CreateStatement())
            {
                string sql = @"
                SELECT Template, Template->Identifier, Template->Version, Template->Signature, Entity
                  FROM JaldeMex_ProcessExpert_Templatization.XReference
                 WHERE System = ?";

                // The "?" placeholder is bound to the database namespace passed to Execute.
                select.Prepare(sql);
                Result result = select.Execute(database);

                while (result.Next())
                {
                    long tid = result.Get<long>(0);
                    string identifier = result.Get<string>(1);
                    string version = result.Get<string>(2);
                    string signature = result.Get<string>(3);
                    long usedBy = result.Get<long>(4);

                    XRef XRef;
                    // The first row for a template id creates its entry with identifier, version
                    // and signature; later rows only append the referencing entity. So rows (7,
                    // ..., 11) and (7, ..., 12) give one entry with usages 11 and 12.
                    if (!XRefs.TryGetValue(tid, out XRef))
                    {
                        XRefs[tid] = new XRef(identifier, version, signature, new List<long>{ usedBy });
                    }
                    else
                    {
                        XRef.Usages.Add(usedBy);
                    }
                }
                result.Dispose();
            }
            return XRefs;
        }

        private static void Save(XDocument document, string path)
        {
            // FileMode.Create truncates an existing file. CloseOutput in the settings makes
            // disposing the writer close this stream as well.
            FileStream output = new FileStream(path, FileMode.Create, FileAccess.Write);

            // Writes an indented UTF-8 document that starts with an XML declaration.
            XmlWriterSettings settings = new XmlWriterSettings()
            {
                ConformanceLevel = ConformanceLevel.Document,
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = false,
                Indent = true,
                CloseOutput = true
            };

            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                document.Save(writer);
            }
        }

        private static void Deflate(string directory, IEnumerable<Tuple<string, string>> attrs, string path)
        {
            // A null value, such as a missing description, still produces its line with nothing
            // after the colon.
            IEnumerable<string> comments = attrs.Select(a => string.Format(CultureInfo.InvariantCulture, "{0}: {1}", a.Item1, a.Item2));

            using (ZipFile zipped = new ZipFile())
            {
                // Progress events drive both the notifications and cancellation through
                // OnSaveProgress.
                zipped.SaveProgress += OnSaveProgress;
                // Inflate sets the same fixed password when reading. It is set before entries are
                // added, so the added entries are encrypted with it.
                zipped.Password = "PES";
                zipped.Comment = string.Join("\r\n", comments);

                zipped.CompressionLevel = CompressionLevel.Default;

                // Zip64 is used only when sizes or entry counts require it.
                zipped.UseZip64WhenSaving = Zip64Option.AsNecessary;
                zipped.ParallelDeflateThreshold = -1; // turn off optimization
                // Adds every file beneath the directory, including the two catalogs written just
                // before.
                zipped.AddDirectory(directory);
                zipped.Save(path);
            }
        }

        private static void OnSaveProgress(object sender, SaveProgressEventArgs args)
        {
            try
            {
                // Event types not listed here go straight to the cancel check below.
                switch (args.EventType)
                {
                    case ZipProgressEventType.Saving_Started:
                    {
                        // Resets the percentage shown in the first notification of this save.
                        count = 5;
                        break;
                    }

                    case ZipProgressEventType.Saving_BeforeWriteEntry:
                    {
                        // Recorded before each entry. The -1 ensures the first byte event of the
                        // entry counts as a change.
                        progress = new int[] { -1, args.EntriesSaved, args.EntriesTotal };
                        break;
                    }

                    case ZipProgressEventType.Saving_EntryBytesRead:
                    {
                        // Percentage of the current entry's bytes; for example, 512 of 2048 bytes
                        // gives 25. Work below happens only when this value changes.
                        int temp = (int)(args.BytesTransferred * 100 / args.TotalBytesToTransfer);
                        if (temp != progress[0])
                        {
                            progress[0] = temp;
                            // For more than 20 entries the interval is 5 percent of the total. For
                            // example, 200 entries give 10, so notifications go out when 10, 20,
                            // 30 and so on entries are done.
                            interval = progress[2] > 20 ? 5 * progress[2] / 100 : (int)(5 / (100 / progress[2] / 100.0));

                            // No message is sent before the first entry is done, and count stops
                            // at 100, so at most 19 messages precede the completion one.
                            if (progress[1] % interval == 0 && progress[1] != 0 && count < 100)
                            {
                                NotificationHelper.SendNotification("Back up", "system", string.Format(CultureInfo.CurrentCulture, "In Progress. {0}% Completed.", count));    
                                count += 5;
                            }
                        }

                        break;
                    }

                    case ZipProgressEventType.Saving_Completed:
                    {
                        // Final message, sent regardless of how many intermediate ones went out.
                        NotificationHelper.SendNotification("Back up", "system", "In Progress. 100% Completed.");
                        break;
                    }

                    case ZipProgressEventType.Error_Saving:
                    {
                        // ZipException is not caught by the AbortException handler below, so it
                        // leaves this handler.
                        throw new ZipException();
                    }
                }

                // Checked after every event, so a CancelBackup call cancels the save at the next
                // progress event.
                if (CancelationToken)
                {
                    args.Cancel = true;
                }
            }
            catch (AbortException)
            {
                // An AbortException raised while handling an event is turned into a cancellation
                // and not rethrown. The flag it sets is what Backup reads afterwards.
                args.Cancel = true;
                CancelationToken = true;
            }
        }

        /// <summary>
        /// Cancels the back up.
        /// </summary>
        public static void CancelBackup()
        {
            // Sets only this caller's flag; OnSaveProgress acts on it at its next event.
            CancelationToken = true;
        }

        private static void LockForRestore(Entity source, string identifier)
        {
            // Restore takes a blocking write lock on the parent group's branch before creating the
            // system and releases it in its finally block. A refusal throws with the group's lock
            // information.
            if (!Context.Lock(source, LockScope.Branch, LockMode.Write, LockType.Blocking, "Restore", true))
            {
                throw new ConcurrentUsageException(source.GetLockInfo(identifier));
            }
        }

        public static string GenerateRestoreIdentifier(string identifier)
        {
            // Identifiers are compared ignoring case, so "Plant" counts as taken when "PLANT"
            // exists.
            List<PeSystem> systems = PeSystem.All.ToList();
            if (!systems.Any(s => string.Equals(s.Identifier, identifier, StringComparison.OrdinalIgnoreCase)))
            {
                return identifier;
            }
            // For a taken identifier, the candidate is derived from all existing identifiers and
            // the base name with "_Restored" appended.
            return Helper.GenerateIdentifier(systems.Select(g => g.Identifier), identifier + "_Restored");
        }

        public static XElement ValidateXRefsCatalog(XElement catalog)
        {
            // Base templates are loaded once and matched in memory against every Template element
            // at any depth. The catalog passed in is changed in place and returned.
            IList<XRef> templates = ListTemplates();

            foreach (XElement template in catalog.XPathSelectElements("//Template"))
            {
                string identifier = template.XPathSelectElement("Identifier").Value;
                string version = template.XPathSelectElement("Version").Value;
                string signature = template.XPathSelectElement("Signature").Value;
                // A match requires identical identifier and version (ordinal comparison); a match
                // whose signature differs is reported as conflicting.
                XRef found = templates.FirstOrDefault(t => t.Identifier == identifier && t.Version == version);

                template.Add(new XElement("Status", found == null ? "Template is missing" : found.Signature != signature ? "Template signature is conflicting" : "OK"));
            }
            return catalog;
        }

        public static IList<XRef> ListTemplates()
        {
            // Usages stays null for these entries, since matching uses only identifier, version
            // and signature.
            List<XRef> templates = new List<XRef>();

            using (Statement select = Context.CreateStatement())
            {
                string sql = @"SELECT Identifier, Version, Signature FROM JaldeMex_ProcessExpert_Templatization.BaseTemplate";
                select.Prepare(sql);
                Result result = select.Execute();

                while (result.Next())
                {
                    string identifier = result.Get<string>(0);
                    string version = result.Get<string>(1);
                    string signature = result.Get<string>(2);

                    templates.Add(new XRef(identifier, version, signature, null));
                }
                result.Dispose();
            }
            return templates;
        }

        public static XElement ValidateLocalRefCatalog(XElement catalog)
        {
            // Global content is matched by identifier only, and the version is then compared
            // ignoring case. Each Content element gets exactly one Status child.
            IList<XRef> components = ListGlobalContent();

            foreach (XElement instance in catalog.XPathSelectElements("//Content"))
            {
                string identifier = instance.XPathSelectElement("Identifier").Value;
                string version = instance.XPathSelectElement("Version").Value.ToString();
                string signature = instance.XPathSelectElement("Signature").Value;
                XRef found = components.FirstOrDefault(t => t.Identifier == identifier);
                XElement status = new XElement("Status", "OK");

                if (found == null)
                {
                    status.SetValue("Include is missing");
                }
                else if (!String.Equals(found.Version, version, StringComparison.OrdinalIgnoreCase))
                {
                    status.SetValue("Include Version is conflicting");
                }
                else if (!String.Equals(found.Identifier, identifier, StringComparison.OrdinalIgnoreCase))
                {
                    status.SetValue("Include Identifier is conflicting");
                }
                instance.Add(status);
            }
            return catalog;
        }

        public static XElement ValidateInstanceCatalog(XElement instances)
        {
            // Templates are matched by signature alone, across every row of the Template table.
            IList<XRef> templates = ListOfAllTemplates();

            foreach (XElement instance in instances.XPathSelectElements("//Template"))
            {
                string signature = instance.XPathSelectElement("Signature").Value;
                XElement identifier = instance.XPathSelectElement("Identifier");
                XElement version = instance.XPathSelectElement("Version");
                XRef found = templates.FirstOrDefault(t => t.Signature == signature);

                // When no template has the signature and the element carries an identifier and a
                // version, copies of both are appended. Otherwise empty Identifier and Version
                // elements are appended after any existing ones.
                if (found == null && identifier != null && version != null)
                {
                    instance.Add(new XElement("Identifier", identifier.Value));
                    instance.Add(new XElement("Version", version.Value));
                }
                else
                {
                    instance.Add(new XElement("Identifier", ""));
                    instance.Add(new XElement("Version", ""));
                }
                // A found template gives "OK"; a missing one gets a message that names the
                // signature.
                instance.Add(new XElement("Status", found == null ? "Template Signature(" + signature + ") is missing. Please Ensure the System is Restored back in the same DB from which it has been exported." : found.Signature != signature ? "Template signature is conflicting" : "OK"));
                
            }
            return instances;
        }

        public static IList<XRef> ListGlobalContent()
        {
            List<XRef> components = new List<XRef>();

            using (Statement select = Context.CreateStatement())
            {
                string sql = @"SELECT Identifier, Version, Signature FROM JaldeMex_ProcessExpert_Repository.GlobalContent";
                select.Prepare(sql);
                Result result = select.Execute();

                while (result.Next())
                {
                    string identifier = result.Get<string>(0);
                    string version = result.Get<string>(1);
                    string signature = result.Get<string>(2);

                    components.Add(new XRef(identifier, version, signature, null));
                }
                result.Dispose();
            }
            return components;
        }

        public static IList<XRef> ListOfAllTemplates()
        {
            // Unlike ListTemplates, this reads the Template table rather than BaseTemplate.
            List<XRef> templates = new List<XRef>();

            using (Statement select = Context.CreateStatement())
            {
                string sql = @"SELECT Identifier, Version, Signature FROM JaldeMex_ProcessExpert_Templatization.Template";
                select.Prepare(sql);
                Result result = select.Execute();

                while (result.Next())
                {
                    string identifier = result.Get<string>(0);
                    string version = result.Get<string>(1);
                    string signature = result.Get<string>(2);

                    templates.Add(new XRef(identifier, version, signature, null));
                }
                result.Dispose();
            }
            return templates;
        }

        /// <summary>
        /// Restores a database from a file.
        /// </summary>
        /// <param name="parent">The parent group for the restored system.</param>
        /// <param name="file">Name of the file.</param>
        /// <param name="identifier">The newly created system identifier</param>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        [SuppressMessage("Microsoft.Design", "CA2201:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        public static void Restore(Group parent, string file, string identifier)
        {
            // Creates this caller's cancel entry before the extraction handler reads it.
            CancelationToken = false;
            PeSystem system = null;
            try
            {
                // Order matters: the group is locked and the system created, then its database is
                // dismounted while the archive is extracted into its directory. It is mounted
                // again before the catalog is read through it.
                LockForRestore(parent, parent.Identifier);
                system = CreateSystem(parent, identifier);

                JaldeMex.ProcessExpert.Data.Context.DismountDatabase(system.Namespace);
                // The returned string is the archive's second comment line and is passed on with
                // AfterSystemRestore.
                string description = Inflate(file, Context.Directory(system.Namespace));
                JaldeMex.ProcessExpert.Data.Context.MountDatabase(system.Namespace);

                // Applies the archived properties to the new system.
                GetSystemCatalog(system);

                // A restore cancelled during extraction deletes the newly created system instead
                // of announcing it.
                if (CancelationToken)
                {
                    DeleteSystem(parent, system);
                }
                else
                {
                    // hand off the system to other components to process
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(system, new AfterSystemRestore(system.Namespace, description));
                }
            }
            catch (AbortException ex)
            {
                // An abort removes this caller's cancel entry, remounts and deletes the new system
                // if one was created, and rethrows as an AbortException naming it.
                CancelationHolder.Remove(SvcExecutionContext.Current.Info.CallerId);
                MountAndDeleteSystem(parent, system);
                throw new AbortException(
                    string.Format(CultureInfo.InvariantCulture, " Restore of the {0}system is aborted. ", system != null ? system.Identifier + " " : string.Empty),
                    ex);
            }
            catch (Exception ex)
            {
                // Any other failure is reported with a Failed notification before the same
                // cleanup, then wrapped in a general Exception that names the system if one was
                // created.
                CancelationHolder.Remove(SvcExecutionContext.Current.Info.CallerId);
                NotificationHelper.SendNotification("Restore", parent.Path, ex.Message, "System", false);
                NotificationHelper.SendCompletionStatus(TrailState.Failed, false);
                MountAndDeleteSystem(parent, system);
                throw new Exception(string.Format(CultureInfo.InvariantCulture, " Restore of the {0}system is aborted. ", system != null ? system.Identifier + " " : string.Empty), ex);
            }
            finally
            {
                // The group lock is always released. The database version is stamped with the
                // current assembly version only for a system that was created and not cancelled.
                Context.Unlock(parent, LockScope.Branch, LockMode.Write);
                if (!CancelationToken && system != null)
                {
                    Context.SetVersion(PesVersion.AssemblyVersion(), system.Namespace);
                }
            }
        }

        private static void MountAndDeleteSystem(Group parent, PeSystem system)
        {
            // System is null when the failure happened before CreateSystem returned, and then
            // nothing is undone. Mounting first covers failures that occur while the database is
            // dismounted.
            if (system != null)
            {
                JaldeMex.ProcessExpert.Data.Context.MountDatabase(system.Namespace);
                DeleteSystem(parent, system);
            }
        }

        private static PeSystem CreateSystem(Group parent, string identifier)
        {
            // The internal namespace is generated from existing namespaces with the base "System"
            // and is independent of the display identifier chosen by the caller.
            PeSystem system = new PeSystem(Helper.GenerateIdentifier(PeSystem.All.Select(s => s.Namespace), "System"));
            system.Identifier = identifier;
            system.Parent = parent;
            parent.Children.Add(system);
            // DeleteSystem reverses these registrations.
            Root.AddSystem(system);
            return system;
        }

        private static void DeleteSystem(Group parent, PeSystem system)
        {
            // Unregisters in the reverse order of CreateSystem, then drops the database and evicts
            // the system object.
            Root.RemoveSystem(system);
            parent.Children.Remove(system);
            SvcExecutionContext.Current.DataProvider.DeleteDatabase(system.Namespace);
            system.EvictCorrupted();
        }

        private static string Inflate(string file, string path)
        {
            // The password must match the one Deflate set when writing.
            using (ZipFile zipped = ZipFile.Read(file))
            {
                zipped.Password = "PES";
                // Backup joins the comment lines with "\r\n", and the second line is
                // "PES Version: <version>". After removing that prefix and splitting on '\r',
                // index 1 holds "\n<version>", and dropping the '\n' leaves the bare version. So
                // the value returned as "description" is that second line, not the Description
                // attribute. An archive whose comment has fewer than two lines makes the indexer
                // throw.
                string description = zipped.Comment.Replace("PES Version: ", string.Empty).Split(new char[] { '\r' }, StringSplitOptions.RemoveEmptyEntries)[1].Replace("\n", string.Empty);
                // Every entry is checked before anything is written, so one entry resolving
                // outside the target stops the whole extraction.
                VerifyEntryPaths(zipped, path);
                // The progress handler is attached after verification, so a rejected archive
                // produces no progress notifications.
                zipped.ExtractProgress += OnExtractProgress;
                // Existing files in the target directory are overwritten without prompting.
                zipped.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
                return description;
            }
        }

        private static void VerifyEntryPaths(ZipFile zipped, string path)
        {
            string root = Path.GetFullPath(path);
            // Appending the separator keeps a sibling such as "C:\data\db2" from passing the
            // prefix test for "C:\data\db".
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += Path.DirectorySeparatorChar;
            }

            foreach (ZipEntry entry in zipped)
            {
                // GetFullPath resolves ".." segments, so an entry named "..\x.xml" resolves
                // outside root and is rejected. The prefix comparison ignores case.
                string target = Path.GetFullPath(Path.Combine(root, entry.FileName));
                if (!target.StartsWith(root, StringComparison.OrdinalIgnoreCase))
                {
                    throw new ZipException(string.Format(CultureInfo.InvariantCulture, "The archive entry {0} lies outside the target directory.", entry.FileName));
                }
            }
        }

        private static void OnExtractProgress(object sender, ExtractProgressEventArgs args)
        {
            try
            {
                switch (args.EventType)
                {
                    // Mirrors OnSaveProgress, using extraction events and "Restore" messages and
                    // sharing the same thread-static counters.
                    case ZipProgressEventType.Extracting_BeforeExtractAll:
                    {
                        count = 5;
                        break;
                    }
                    case ZipProgressEventType.Extracting_BeforeExtractEntry:
                    {
                        progress = new int[] { -1, args.EntriesExtracted, args.EntriesTotal };
                        break;
                    }

                    case ZipProgressEventType.Extracting_EntryBytesWritten:
                    {
                        // Same per-entry percentage and interval arithmetic as in OnSaveProgress.
                        int temp = (int)(args.BytesTransferred * 100 / args.TotalBytesToTransfer);
                        if (temp != progress[0])
                        {
                            progress[0] = temp;
                            interval = progress[2] > 20 ? 5 * progress[2] / 100 : (int)(5 / (100 / progress[2] / 100.0));

                            if (progress[1] % interval == 0 && progress[1] != 0 && count < 100)
                            {
                                NotificationHelper.SendNotification("Restore", "system", string.Format(CultureInfo.CurrentCulture, "In Progress. {0}% Completed.", count));
                                count += 5;
                            }
                        }

                        break;
                    }

                    case ZipProgressEventType.Extracting_AfterExtractAll:
                    {
                        // Ends the long-operation audit state once all entries are extracted,
                        // before the final 100 percent message.
                        SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                        NotificationHelper.SendNotification("Restore", "system", "In Progress. 100% Completed.");
                        break;
                    }
                }

                // Checked after every event, so CancelRestore cancels the extraction at the next
                // progress event.
                if (CancelationToken)
                {
                    args.Cancel = true;
                }
            }
            catch (AbortException)
            {
                // Unlike the save handler, this rethrows the AbortException after setting the
                // flag, so the exception leaves the handler.
                args.Cancel = true;
                CancelationToken = true;
                throw;
            }
        }

        /// <summary>
        /// Cancels the restore.
        /// </summary>
        public static void CancelRestore()
        {
            // Sets only this caller's flag; the extraction handler and Restore read it.
            CancelationToken = true;
        }

        #region Default Settings
        /// <summary>
        /// Runs for every NewSystemCreated message published by a PeSystem, but returns early
        /// unless the notification is marked as a new system creation.
        /// </summary>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(NewSystemCreated))]
        public static void CreateDefaultSettingOnSystemCreation(PeSystem system, NewSystemCreated notification)
        {
            if (!notification.IsNewSystemCreation)
            {
                return;
            }
            CreateDefaultSystemSetting();
        }

        /// <summary>
        /// Builds a settings tree rooted at "System Settings" with two children, "Document Viewers"
        /// and "Path". The viewer node gets one chm and one pdf entry, whose commands contain the
        /// &lt;Path&gt; and &lt;Param&gt; placeholders.
        /// </summary>
        public static void CreateDefaultSystemSetting()
        {
            ISystemSettings systemSetting = new SystemSettings();
            systemSetting.SettingIdentifier = "System Settings";
            DocumentViewerSetting docViewer = new DocumentViewerSetting { SettingIdentifier = "Document Viewers", ChildSettingsList = new List<ISystemSettings>() };
            GeneratedFilesPathSetting genFilesPath = new GeneratedFilesPathSetting { SettingIdentifier = "Path", CalculatedExportPath = string.Empty, ChildSettingsList = new List<ISystemSettings>() };
            systemSetting.ChildSettingsList = new List<ISystemSettings>() { docViewer, genFilesPath };

            BookmarkPageSetting chmSetting = new BookmarkPageSetting()
            {
                FileType = "chm",
                BookmarkCommand = "HH.EXE ms-its:<Path>::<Param>",//HH.EXE ms-its:myfile.chm::topics/folder/myfile.htm
                PageCommand = string.Empty,
            };

            BookmarkPageSetting pdfSetting = new BookmarkPageSetting()
            {
                FileType = "pdf",
                BookmarkCommand = string.Empty,
                PageCommand = "AcroRd32.exe /A page=<Param> \"<Path>\"",
            };

            docViewer.BookmarkPageSettings = new List<BookmarkPageSetting>() { chmSetting, pdfSetting };

        }
        #endregion        

        #region System API specific
        public static void ViewLockForSystemSettings(object source)
        {
            // Takes a Check-type read lock at database scope to test whether the settings can be
            // viewed; a refusal throws with the source's lock information.
            if (!Context.Lock(source, LockScope.Database, LockMode.Read, LockType.Check, "System settings", true))
            {
                throw new ConcurrentUsageException(source.GetLockInfo(source.ToString()));
            }
        }
        #endregion
    }
}
