/*
 * Drives backup, restore and their cancellation the way the client does. Commands are sent with a
 * feedback callback that plays the client's transfer dialogs. For a backup, the dialog records the
 * file path the server reports; a restore then asks with no path and is answered with that file,
 * so a backup must run before a restore that uses the same dialog. Cancellation relies on the
 * static whileBackingUp hook. Message subscriptions fire it in the middle of a backup or a
 * restore, so the cancel command is sent while the operation runs, carrying the same caller id.
 * The schedule test polls a temporary directory for the scheduler's file, and the last test
 * suspends a database by hand.
 */
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Feedback;
using JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class BackupTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public BackupTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Each call opens a new context on the global database, so it sees what other sessions
        /// have committed. A null condition takes the first object of the type.
        /// </summary>
        private static T Global<T>(string condition, params object[] args) where T : class
        {
            return new Context(ServerFixture.ConnectionString, Context.GlobalName).First<T>(condition, args);
        }

        /// <summary>
        /// Runs a command in this process as the command service runs a client's, for a command no client sends
        /// (TopologyTests' CreateNic).
        /// </summary>
        internal static Result Run(ServerFixture server, FoundationEssentials.Commands.CommandInfo command, string system, System.Guid invocation = default(System.Guid))
        {
            // Runs under the fixture's own session, taken from the session manager.
            var session = ServiceHub.Instance.SessionManager.GetOwner(server.SessionId);
            // With no invocation id given, a new one is made; either way the same value serves as
            // invocation and caller id.
            invocation = invocation == default(System.Guid) ? System.Guid.NewGuid() : invocation;
            var info = new InvocationInfo { InvocationId = invocation, CallerId = invocation };
            return CommandService.Run(command, new ContextInfo(session, system, null, info, server.SessionId, invocation, "localhost"), false);
        }

        /// <summary>
        /// Sends a command as the client does, from its caller (the frame of the dialog), the client's dialogs answering
        /// the server's questions with <paramref name="answer"/>.
        /// </summary>
        private Result Send(FoundationEssentials.Commands.CommandInfo command, string system, System.Func<FeedbackRequest, FeedbackReply> answer, System.Guid caller = default(System.Guid))
        {
            return ApplicationTests.SendAnswering(server, system, answer, s =>
            {
                // The caller id travels in a CallerID message header in the urn:pe namespace; the
                // default is Guid.Empty. The cancel tests give both commands the same caller.
                System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader("CallerID", "urn:pe", caller));
                return s.ExecuteCommand(command);
            });
        }

        [Fact]
        public void ABackupRestoresIntoANewSystemWithItsData()
        {
            // The console's answer has a colon before the new system's name. The name is the
            // trimmed text between the first and second colon.
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = Global<PeSystem>("Identifier = ?", name);
            // The usage container is created inside the system's own namespace, giving the backup
            // data to carry.
            Assert.True(ServiceHub.Instance.Run(system.Namespace, null, c => { new UsageContainer(null, null, "backed up"); return true; }));

            string file = null;
            System.Func<FeedbackRequest, FeedbackReply> dialog = request =>
            {
                var transfer = (RestoreBackupFeedback)request;
                // A request with no path is the restore asking for a file; it gets the one
                // recorded by the backup.
                if (transfer.PathInfo == null)
                {
                    return new RestoreBackupFeedBackReply { IsSuccess = true, PathInfo = file };
                }

                // The backup's request carries the path of the file it wrote.
                file = transfer.PathInfo;
                return new RestoreBackupFeedBackReply { IsSuccess = true };
            };

            var backup = Send(new Backup { Target = system, Description = "before the change" }, system.Namespace, dialog);
            Assert.True(backup.IsSuccess, backup.ReasonForFailure);
            Assert.True(System.IO.File.Exists(file));

            // A restore targets the global root and names the system it will create.
            var restore = Send(new Restore { Target = Global<Root>(null), Identifier = "Restored" }, Context.GlobalName, dialog);
            Assert.True(restore.IsSuccess, restore.ReasonForFailure);
            var restored = Global<PeSystem>("Identifier = ?", "Restored");
            // The data is looked for in the restored system's own namespace, not in the
            // original's.
            Assert.True(new Context(ServerFixture.ConnectionString, restored.Namespace).Any<UsageContainer>("UsageDescription = ?", "backed up"));
        }

        [Fact]
        public void AScheduleDueInAFewMinutesBacksUpTheSystemOnTheRunningServer()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = Global<PeSystem>("Identifier = ?", name);
            // Backed up from the client first, as its backup dialog does: the schedule may be saved after it.
            Assert.True(Send(new Backup { Target = system }, system.Namespace, r => new RestoreBackupFeedBackReply { IsSuccess = true }).IsSuccess);
            // A unique directory, so the file count below sees only this test's backup.
            var directory = System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName())).FullName;
            // The scheduler ticks at the start of each minute from the second one after the server's start on, and
            // its first tick after a change reloads the schedules, moving on a time already passed: three minutes
            // on is the first minute sure to follow both.
            var due = System.DateTime.Now.AddMinutes(3);
            // Only hour and minute are kept. For example, a due time of 14:07:40 becomes
            // TimeSpan(14, 7, 0).Ticks, so the schedule fires at the start of that minute.
            var schedule = new BackupScheduleWrapper { IsBackupEnabled = true, Frequency = "Daily", BackupPath = System.IO.Path.Combine(directory, "auto.sbf"), BackupTime = new System.TimeSpan(due.Hour, due.Minute, 0).Ticks };
            // A null return is taken as success.
            Assert.Null(FoundationServices.PlatformServiceHub.Instance.AboutBoxManagement.UpdateBackupSchedule(schedule, new PeSystemWrapper { Key = system.Key, Identifier = system.Identifier }, true));

            // Polls once a second until a file appears or one minute after the due time has
            // passed.
            var until = due.AddMinutes(1);
            while (System.IO.Directory.GetFiles(directory, "auto(*).sbf").Length == 0 && System.DateTime.Now < until)
            {
                System.Threading.Thread.Sleep(1000);
            }
            // The pattern matches the scheduled name with something in parentheses after "auto".
            // Exactly one file must have been written.
            Assert.Single(System.IO.Directory.GetFiles(directory, "auto(*).sbf"));
        }

        /// <summary>
        /// Static because the subscriptions that call it are static. A test sets it only inside its
        /// try block and clears it in finally, so backups and system creations in other tests do
        /// not trigger it.
        /// </summary>
        private static System.Action whileBackingUp;

        /// <summary>
        /// Fires while a backup of a PeSystem is under way, before it completes, which is when the
        /// cancel is sent.
        /// </summary>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(BeforeSystemBackup))]
        public static void OnBackup(PeSystem system, BeforeSystemBackup message)
        {
            whileBackingUp?.Invoke();
        }

        [Fact]
        public void ABackupCancelledByItsCallerIsAborted()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = Global<PeSystem>("Identifier = ?", name);
            var caller = System.Guid.NewGuid();
            // The cancel goes to the global database, but with the backup's caller id.
            whileBackingUp = () => Assert.True(Send(new CancelBackup { Target = system }, Context.GlobalName, r => null, caller).IsSuccess);
            try
            {
                var backup = Send(new Backup { Target = system }, system.Namespace, r => null, caller);
                // A cancelled backup still reports success, with the reason text saying it was
                // aborted.
                Assert.True(backup.IsSuccess);
                Assert.Equal("Backup Aborted", backup.ReasonForFailure);
            }
            finally
            {
                whileBackingUp = null;
            }
        }

        /// <summary>
        /// A restore creates a new system, so this subscription lets the same hook cancel a restore
        /// in progress.
        /// </summary>
        [Subscribe(Source = typeof(PeSystem), Message = typeof(NewSystemCreated))]
        public static void OnCreated(PeSystem system, NewSystemCreated message)
        {
            whileBackingUp?.Invoke();
        }

        [Fact]
        public void ARestoreWhoseFileTransferFailsIsReportedAsFailed()
        {
            // Every dialog reply reports failure, so the transfer never delivers a file.
            var restore = Send(new Restore { Target = Global<Root>(null), Identifier = "NeverRestored" }, Context.GlobalName, r => new RestoreBackupFeedBackReply { IsSuccess = false });

            Assert.False(restore.IsSuccess);
            // The failed restore must not leave the system's entry behind.
            Assert.False(new Context(ServerFixture.ConnectionString, Context.GlobalName).Any<PeSystem>("Identifier = ?", "NeverRestored"));
        }

        [Fact]
        public void ARestoreCancelledByItsCallerLeavesNoSystem()
        {
            var system = Global<PeSystem>("Identifier = ?", SystemsTests.Console("Systems", "Create").Split(':')[1].Trim());
            string file = null;
            // The first request's path is kept by the ?? and returned in every reply. The backup
            // thereby records its file, and the restore is given it back.
            System.Func<FeedbackRequest, FeedbackReply> dialog = request => new RestoreBackupFeedBackReply { IsSuccess = true, PathInfo = file = file ?? ((RestoreBackupFeedback)request).PathInfo };
            Assert.True(Send(new Backup { Target = system }, system.Namespace, dialog).IsSuccess);

            var caller = System.Guid.NewGuid();
            whileBackingUp = () => Assert.True(Send(new CancelRestore { Target = system }, Context.GlobalName, r => null, caller).IsSuccess);
            try
            {
                // Like a cancelled backup, a cancelled restore reports success; only the absence
                // of the system shows it was stopped.
                Assert.True(Send(new Restore { Target = Global<Root>(null), Identifier = "Cancelled" }, Context.GlobalName, dialog, caller).IsSuccess);
                Assert.False(new Context(ServerFixture.ConnectionString, Context.GlobalName).Any<PeSystem>("Identifier = ?", "Cancelled"));
            }
            finally
            {
                whileBackingUp = null;
            }
        }

        [Fact]
        public void ACommandOnASystemUnderBackupIsRefused()
        {
            // Marks the "Suspended" database as busy with the reason "Back up". The refusal text
            // joins them as "<database> is busy: <reason>".
            SvcExecutionContext.SuspendDatabaseActions("Suspended", "Back up");
            try
            {
                var result = server.Send(server.Queries, "Suspended", q => q.ExecuteQuery(new FetchCrossDomainUsage()));
                Assert.False(result.IsSuccess);
                Assert.Equal("Suspended is busy: Back up", result.ReasonForFailure);
            }
            finally
            {
                // Resumed in finally, so a failed assertion does not leave the database blocked
                // for other tests.
                SvcExecutionContext.ResumeDatabaseActions("Suspended");
            }
        }
    }
}
