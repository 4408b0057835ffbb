/*
 * Server tests of the application's folder and instance tree, run against the shared ServerFixture
 * in the system "AppTest". Each test sends commands or queries through the fixture, then checks
 * the returned Result and what the store holds, read back through a fresh Context. Where a command
 * asks the client a question (export, import), SendAnswering opens a duplex channel whose callback
 * replies through a given function. Where a command stops at the licence, the test runs the steps
 * past it itself inside ServiceHub.Instance.Run, in the server's context for a system. All tests
 * share "AppTest" and leave what they create in it, so each uses names of its own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationUtils.Configuration;
using JaldeMex.ProcessExpert.Kernel;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class ApplicationTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The system every test works in unless it names another; since tests share it, counts are
        /// only checked for names a single test uses.
        /// </summary>
        private const string Sys = "AppTest";
        private readonly ServerFixture server;

        /// <summary>
        /// xUnit builds a new ApplicationTests for each test, so this runs before every test, with
        /// the one ServerFixture shared by all of them.
        /// </summary>
        public ApplicationTests(ServerFixture server)
        {
            this.server = server;
            // What the server does when a system is created (NewSystemCreated): the application's root.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ApplicationRoot.CreateRootOnSystemCreation(null, null); return true; });
        }

        /// <summary>
        /// Each use builds a new Context on the fixture's connection string for Sys, so a read made
        /// after a command goes through a context of its own.
        /// </summary>
        private static Context Store => new Context(ServerFixture.ConnectionString, Sys);

        /// <summary>
        /// The instance form of the static overload below, bound to this class's fixture.
        /// </summary>
        private T SendAnswering<T>(string system, Func<FeedbackRequest, FeedbackReply> answer, Func<ICommandService, T> call) => SendAnswering(server, system, answer, call);

        /// <summary>A client whose callback answers the server's feedback requests with <paramref name="answer"/>.</summary>
        internal static T SendAnswering<T>(ServerFixture server, string system, Func<FeedbackRequest, FeedbackReply> answer, Func<ICommandService, T> call)
        {
            // The InstanceContext carries the Answering callback, so the server's feedback
            // requests during the command come back to the answer function; the address is the one
            // Handler lists for ICommandService.
            var factory = new DuplexChannelFactory<ICommandService>(new InstanceContext(new Answering { Answer = answer }),
                WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(), new EndpointAddress(Handler.Addresses[typeof(ICommandService)]));
            try
            {
                // The fixture runs the call on a channel of this factory, in its session and for
                // the given system, and hands back the call's result.
                return server.Send(server.SessionId, factory.CreateChannel(), system, call);
            }
            finally
            {
                // Abort in the finally tears the channel factory down whether the call returned or
                // threw.
                factory.Abort();
            }
        }

        private sealed class Answering : ICommandServiceCallback
        {
            /// <summary>
            /// Set per call; GetFeedback passes each request to it, so a test can answer by the
            /// request's type or keep the request it was sent.
            /// </summary>
            public Func<FeedbackRequest, FeedbackReply> Answer;

            public FeedbackReply GetFeedback(FeedbackRequest request) => Answer(request);

            /// <summary>
            /// Notifications are dropped; these tests only need the feedback replies.
            /// </summary>
            public void Notify(Guid originClient, object notification)
            {
            }
        }

        /// <summary>
        /// Single throws unless exactly one folder of the system has that identifier, so callers
        /// rely on each test's folder names being its own.
        /// </summary>
        private static ApplicationFolder Folder(string system, string identifier) =>
            new Context(ServerFixture.ConnectionString, system).All<ApplicationFolder>().Single(f => f.Identifier == identifier);

        [Fact]
        public void CreateFolderAddsTheFolderUnderTheRootAndRefusesASecondOfThatName()
        {
            var root = Store.First<ApplicationRoot>();
            // The same name sent twice under the root: the first must succeed, and the second must
            // fail without storing a second "Pumps".
            var created = server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = root, DefaultFolderPath = "Pumps" }));
            var again = server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = root, DefaultFolderPath = "Pumps" }));

            Assert.True(created.IsSuccess, created.ReasonForFailure);
            Assert.False(again.IsSuccess);
            Assert.Contains("Cannot create folder.", again.ReasonForFailure);
            Assert.Single(Store.All<ApplicationFolder>().Where(f => f.Identifier == "Pumps"));
        }

        [Fact]
        public void CreateInstanceAndTemplatesDroppedOnAFolderAreRefusedByTheLicenceAndCreateNothing()
        {
            // One item, template "Pump" at version "1.0"; the same args go to the command and to
            // the trigger.
            var args = new InstanceCreationArgs { InstanceCreationItem = new List<CreateInstanceItem> { new CreateInstanceItem { TemplateIdentifier = "Pump", TemplateVersion = "1.0" } } };
            // Counted first, so the final check shows this test stored no instance whatever
            // earlier tests left in the system.
            var before = Store.All<ApplicationInstance>().Count();
            var result = server.Send(Sys, s => s.ExecuteCommand(new CreateInstance { Target = Store.First<ApplicationRoot>(), Arguments = args }));
            // The explorer's drop (DragDropUtility) reaches CreateInstance by its trigger.
            var dropped = server.Send(Sys, s => s.TryExecuteCommandUsingTrigger(Store.First<ApplicationRoot>(), CommandTriggers.Creation, args, CommandInvokingEnvironments.Ui));

            Assert.False(result.IsSuccess);
            Assert.StartsWith("Aborting operation, license limit has reached or license not available.", result.ReasonForFailure);
            Assert.StartsWith("Aborting operation, license limit has reached or license not available.", dropped.ReasonForFailure);
            // Both refusals leave the instance count as it was.
            Assert.Equal(before, Store.All<ApplicationInstance>().Count());
        }
    
        [Fact]
        public void FoldersNestUnderTheirParentAndADeleteReachesTheStore()
        {
            var root = Store.First<ApplicationRoot>();
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = root, DefaultFolderPath = "Area1" })).IsSuccess);
            // Read back from the store so the next CreateFolder targets the stored "Area1".
            var area = Folder(Sys, "Area1");
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = area, DefaultFolderPath = "Tanks" })).IsSuccess);
            // The nested folder's Parent is the folder it was created under, not the root.
            Assert.Equal("Area1", Folder(Sys, "Tanks").Parent.Identifier);
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new Delete { Target = Folder(Sys, "Tanks") })).IsSuccess);
            // The delete is checked in a new Context, so the folder is gone from the store and not
            // only from a cached object.
            Assert.DoesNotContain(Store.All<ApplicationFolder>(), f => f.Identifier == "Tanks");
        }

        [Fact]
        public void TheRootCannotBeDeleted()
        {
            // A delete aimed at the root must fail and leave the root in place.
            var result = server.Send(Sys, s => s.ExecuteCommand(new Delete { Target = Store.First<ApplicationRoot>() }));

            Assert.False(result.IsSuccess);
            Assert.Single(Store.All<ApplicationRoot>());
        }

        [Fact]
        public void AnExportIsWrittenOnceTheClientAnswersItHasAPath()
        {
            // A folder whose identifier the export's text should carry.
            server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = "Exported" }));
            // The client answers that no path is available, and the export must then fail.
            var refused = SendAnswering(Sys, r => new ExportApplicationFeedbackReply { IsPathAvailable = false },
                s => s.ExecuteCommand(new ApplicationExport { Target = Store.First<ApplicationRoot>(), FileExtension = ".xml" }));
            // The answer is yes only to an ExportApplicationFeedback; any other request gets a
            // reply with IsPathAvailable false.
            var exported = SendAnswering(Sys, r => new ExportApplicationFeedbackReply { IsPathAvailable = r is ExportApplicationFeedback },
                s => s.ExecuteCommand(new ApplicationExport { Target = Store.First<ApplicationRoot>(), FileExtension = ".xml" }));

            Assert.False(refused.IsSuccess);
            Assert.True(exported.IsSuccess, exported.ReasonForFailure);
            // Result[0] is the written file's path relative to Folders.Temporary; the exported
            // text must contain "Exported".
            Assert.Contains("Exported", File.ReadAllText(Path.Combine(Folders.Temporary, ((ResultObjectList<string>)exported).Result[0])));
        }

        [Fact]
        public void AnImportShowsTheClientItsFoldersAndTheLicenceRefusesWhatTheClientConfirms()
        {
            var root = Store.First<ApplicationRoot>();
            server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = root, DefaultFolderPath = "Shipped" }));
            // Exported with a default reply, which the import below reads from Folders.Temporary.
            var exported = SendAnswering(Sys, r => new ExportApplicationFeedbackReply(), s => s.ExecuteCommand(new ApplicationExport { Target = Store.First<ApplicationRoot>(), FileExtension = ".xml" }));
            string file = Path.Combine(Folders.Temporary, ((ResultObjectList<string>)exported).Result[0]);
            const string other = "AppTestImport";
            // A second system with its own root, so the import goes into a system other than the
            // one exported.
            ServiceHub.Instance.Run(other, new ContextInfo { System = other }, c => { ApplicationRoot.CreateRootOnSystemCreation(null, null); return true; });
            ImportFeedback asked = null;
            // import(confirm) sends ApplicationImport into the other system; the callback keeps
            // the request as an ImportFeedback in asked and replies with confirm, passing the
            // shown ImportableObjectInfo back unchanged.
            Func<bool, Result> import = confirm => SendAnswering(other, r => new ImportFeedbackReply { Confirmed = confirm, ImportableObjectInfo = (asked = (ImportFeedback)r).ImportableObjectInfo },
                s => s.ExecuteCommand(new ApplicationImport { Target = new Context(ServerFixture.ConnectionString, other).First<ApplicationRoot>(), Filepath = file, ActualFilepath = "app.xml" }));

            // Refusing the confirmation cancels the import, and asked now holds what the client
            // was shown.
            Assert.Equal(ExecutionStatus.Cancelled, import(false).ExecutionStatus);
            // folders is declared null first so the lambda can call itself: for [A] where A has
            // subfolder [B], folders gives [A] then folders([B]) = [B], so A, B.
            Func<IEnumerable<FolderInfo>, IEnumerable<FolderInfo>> folders = null;
            folders = fs => fs.Concat(fs.SelectMany(f => folders(f.SubfolderInfo)));
            Assert.Contains(folders(asked.ImportableObjectInfo.FolderRecords), f => f.Identifier == "Shipped");
            // Confirming reaches the licence, which refuses.
            Assert.StartsWith("Aborting operation, license limit has reached or license not available.", import(true).ReasonForFailure);
            // After the refusal the other system holds no "Shipped" folder.
            Assert.DoesNotContain(new Context(ServerFixture.ConnectionString, other).All<ApplicationFolder>(), f => f.Identifier == "Shipped");
        }

        [Fact]
        public void ACsvEndingOnASectionRowIsRefusedForItsMissingHeader()
        {
            // A random name under Folders.Temporary, so runs don't clash.
            string file = Path.Combine(Folders.Temporary, Path.GetRandomFileName() + ".csv");
            // One section row and nothing after it, so the header row the import expects after it
            // is never reached.
            File.WriteAllText(file, ":Folders\r\n");

            var result = server.Send(Sys, s => s.ExecuteCommand(new ApplicationImport { Target = Store.First<ApplicationRoot>(), Filepath = file, ActualFilepath = "app.csv" }));

            Assert.Contains("Header row must start with a colon", result.ReasonForFailure);
        }

        [Fact]
        public void CreateWorkSpaceAddsAnAssetWorkspaceOfAFreeName()
        {
            // A workspace created with no name given; it must be named "AssetWorkspace_1", and it
            // is the only workspace of the root.
            var result = server.Send(Sys, s => s.ExecuteCommand(new CreateWorkSpace { Target = Store.First<AssetWorkspaceRoot>() }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal("AssetWorkspace_1", Assert.Single(Store.First<AssetWorkspaceRoot>().AssetWorkSpaces).Identifier);
        }

        /// <summary>
        /// Creates a folder under parent; the Result is returned unchecked, so callers assert on it
        /// where they need to.
        /// </summary>
        private Result NewFolder(ApplicationFolder parent, string identifier) =>
            server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = parent, DefaultFolderPath = identifier }));

        /// <summary>
        /// Paste args as a copy puts them: one item naming the folder by key, identifier, system
        /// Sys and type full name.
        /// </summary>
        private static SingleTargetPasteArgs Copied(ApplicationFolder folder) => new SingleTargetPasteArgs
        {
            PasteDataItems = new List<CopyPasteDataItem> { new CopyPasteDataItem { Key = folder.Key, Identifier = folder.Identifier, System = Sys, Type = typeof(ApplicationFolder).FullName } }
        };

        [Fact]
        public void APasteUnderTheCopiedFoldersChildIsRefusedAndElsewhereTheLicenceRefusesIt()
        {
            // "Inner" lies under "Copied", and "PasteHere" is a folder outside that hierarchy.
            NewFolder(Store.First<ApplicationRoot>(), "Copied");
            NewFolder(Folder(Sys, "Copied"), "Inner");
            NewFolder(Store.First<ApplicationRoot>(), "PasteHere");

            var underChild = server.Send(Sys, s => s.ExecuteCommand(new SingleTargetPaste { Target = Folder(Sys, "Inner"), Arguments = Copied(Folder(Sys, "Copied")) }));
            var elsewhere = server.Send(Sys, s => s.ExecuteCommand(new SingleTargetPaste { Target = Folder(Sys, "PasteHere"), Arguments = Copied(Folder(Sys, "Copied")) }));

            // Pasting a folder under its own child is refused before the licence is asked.
            Assert.Contains("Parent cannot be pasted under the child of its hierarchy.", underChild.ReasonForFailure);
            Assert.StartsWith("Aborting operation, license limit has reached or license not available.", elsewhere.ReasonForFailure);
            // Neither paste added a second "Copied".
            Assert.Single(Store.All<ApplicationFolder>().Where(f => f.Identifier == "Copied"));
        }

        [Fact]
        public void TheAboutWindowCountsEachSystemsInstances()
        {
            // The console's "Systems Create" output gives the new system's identifier after a
            // colon; its PeSystem is read from the global context by that identifier.
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Systems.PeSystem>("Identifier = ?", SystemsTests.Console("Systems", "Create").Split(':')[1].Trim());
            // One instance in the new system, whose only instance it is, so its count must be
            // exactly 1.
            NewInstance("Counted", system.Namespace);
            // The query runs over the fixture's query channel in the global system, which reports
            // every system's count.
            var result = server.Send(server.Queries, Context.GlobalName, q => q.ExecuteQuery(new Application.Queries.GetInstanceCountDetails()));
            Assert.Equal(1, ((ResultObject<IList<SystemInstanceCountDetails>>)result).Result.Single(s => s.SystemName == system.Identifier).InstanceCount);
        }

        [Fact]
        public void AFolderWithNoAssignedInstanceIsAnsweredAsSuch()
        {
            Assert.True(NewFolder(Store.First<ApplicationRoot>(), "Unassigned").IsSuccess);

            // A folder just created with nothing in it, so the query's bool must be false.
            var result = server.Send(server.Queries, Sys, q => q.ExecuteQuery(new Application.Queries.HasAssignedInstances { Folder = Folder(Sys, "Unassigned") }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.False(((ResultValue<bool>)result).Result);
        }

        /// <summary>
        /// An instance of a template made and saved (compiled) in the global system, put in place by the test's own
        /// call in the server's context, as CreateInstance creates each item past the licence's reservation.
        /// </summary>
        private ApplicationInstance NewInstance(string template, string system = Sys, string folder = null)
        {
            // Makes sure the global template root exists; the lambda's result is true when
            // GetOrCreateRoot gives a root.
            ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, c => Templatization.Root.GetOrCreateRoot() != null);
            var created = ((ResultObject<Templatization.BaseTemplate>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateTemplate { Type = typeof(Templatization.Composites.Application).FullName }))).Result;
            // Saved under the requested identifier at version 1.0.0, with its state unchanged and
            // no locations; the saved BaseTemplate is what the unlock then targets.
            var saved = ((ResultObject<Templatization.Commands.SaveTemplateResult>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.SaveTemplate { Target = created, Original = created, Locations = new List<Entity>(), NewIdentifier = template, NewVersion = new Version(1, 0, 0), NewState = created.State, OldState = created.State }))).Result.BaseTemplate;
            // The editor closes: the saved template's lock is let go.
            server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.UnlockTemplate { Target = saved }));
            // Set inside the lambda, which returns whether the new key is above 0, so the Assert
            // fails if no instance was stored.
            long key = 0;
            // With no folder the instance goes under the root; with one, under the system's single
            // folder of that identifier; CreateInstance is asked for the template at "1.0.0", the
            // version it was just saved at.
            Assert.True(ServiceHub.Instance.Run(system, new ContextInfo { System = system }, c => (key = (folder == null ? c.DataProvider.First<ApplicationRoot>() : c.DataProvider.All<ApplicationFolder>().Single(f => f.Identifier == folder)).CreateInstance(template, "1.0.0").Key) > 0));
            // The instance is read back by key through a new Context.
            return new Context(ServerFixture.ConnectionString, system).First<ApplicationInstance>("%ID = ?", key);
        }

        /// <summary>
        /// Sends a call as a client does. The test's copy of an instance is the server's class, whose ShowLock asks the
        /// lock provider as it is written: it is written within a context of the system (the client's copy keeps it).
        /// </summary>
        private Result Send(Func<ICommandService, Result> call)
        {
            Result result = null;
            // The lambda returns whether the result is null, and Run's own return is unused; the
            // result is kept in result and returned.
            ServiceHub.Instance.Run(Sys, null, c => (result = server.Send(Sys, call)) == null);
            return result;
        }

        [Fact]
        public void AnInstanceMovedIntoAFolderIsStoredThere()
        {
            var instance = NewInstance("Valve");
            server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = "Valves" }));
            // The target folder as stored, used both as the move's target and as the item's new
            // parent.
            var folder = Store.All<ApplicationFolder>().Single(f => f.Identifier == "Valves");
            var moved = Send(s => s.ExecuteCommand(new Move { Target = folder, Arguments = new MoveArgs { MovedItem = new List<MoveOperationItem> { new MoveOperationItem { MovedEntity = instance, LatestParent = folder } } } }));

            Assert.True(moved.IsSuccess, moved.ReasonForFailure);
            // The stored instance's Parent is now "Valves".
            Assert.Equal("Valves", Store.First<ApplicationInstance>("%ID = ?", instance.Key).Parent.Identifier);
        }

        [Fact]
        public void AnInstanceRenamedInTheExplorerIsStoredUnderItsNewNameAndANameTakenIsRefused()
        {
            var instance = NewInstance("Heater");
            long key = 0;
            // A second Heater instance, made directly under the root, whose key the name clash
            // below uses.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => (key = c.DataProvider.First<ApplicationRoot>().CreateInstance("Heater", "1.0.0").Key) > 0);
            // As InstanceViewModel.UpdateProperty sends a rename.
            Func<ApplicationInstance, Result> rename = target => Send(s => s.TryExecuteCommandUsingTrigger(target, CommandTriggers.UpdateInstanceByIdentifier,
                new UpdateParameterArgs { Expression = "Expression", Path = string.Empty, ParameterName = "$Name", OldValue = target.Identifier, NewValue = "H101", InstanceEditionFromExplorer = true }, CommandInvokingEnvironments.Client));
            var result = rename(instance);

            // The first instance takes "H101".
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal("H101", Store.First<ApplicationInstance>("%ID = ?", instance.Key).Identifier);
            // Renaming the second one to the same name is refused with the uniqueness message.
            Assert.Equal("Identifier is not unique.", rename(Store.First<ApplicationInstance>("%ID = ?", key)).ReasonForFailure);
        }

        [Fact]
        public void AnInstanceRenamedOverTheServiceFreesItsOldNameForAnother()
        {
            var renamed = NewInstance("Cooler");
            long key = 0;
            // A second Cooler instance, created straight under the root in the server's context.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => (key = c.DataProvider.First<ApplicationRoot>().CreateInstance("Cooler", "1.0.0").Key) > 0);
            var other = Store.First<ApplicationInstance>("%ID = ?", key);
            // renamed keeps the identifier read when NewInstance returned, so below it still names
            // the old name, which this rename to "C101" frees.
            Assert.True(Send(s => s.ExecuteCommand(new Update { Target = renamed, Arguments = new UpdateParameterArgs { Expression = "Expression", ParameterName = "$Name", NewValue = "C101", InstanceRenameOnF2 = true } })).IsSuccess);
            // The other instance asks for that freed name.
            var result = Send(s => s.ExecuteCommand(new Update { Target = other, Arguments = new UpdateParameterArgs { Expression = "Expression", ParameterName = "$Name", NewValue = renamed.Identifier, InstanceRenameOnF2 = true } }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The other instance is stored under the first one's old identifier.
            Assert.Equal(renamed.Identifier, Store.First<ApplicationInstance>("%ID = ?", other.Key).Identifier);
        }

        [Fact]
        public void TwoInstancesAreLinkedThroughTheirNullInterfaces()
        {
            var source = NewInstance("Pump");
            var destination = NewInstance("Tank");
            // Each instance exposes "NullInterfaceRoleA" and "NullInterfaceRoleB"; the link runs
            // from the source's A to the destination's B.
            var args = new CreateLinkArgs { SourceInstance = source, SourceInterface = source.ExposedInterfaces.Single(i => i.FullPath == "NullInterfaceRoleA"), DestinationInstance = destination, DestinationInterface = destination.ExposedInterfaces.Single(i => i.FullPath == "NullInterfaceRoleB") };
            // Sent through the trigger for a link on an empty interface, as the client does for a
            // link drawn between interfaces.
            var result = Send(s => s.TryExecuteCommandUsingTrigger(source, CommandTriggers.LinkCreationOnEmptyInterface, args, CommandInvokingEnvironments.All));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The source holds exactly one link, and it leads to the destination.
            Assert.Equal(destination.Key, Assert.Single(Store.First<ApplicationInstance>("%ID = ?", source.Key).InterfaceLinks).DestinationInstance.Key);
        }

        [Fact]
        public void AnInstanceDeletedOverTheServiceLeavesTheStore()
        {
            var instance = NewInstance("Motor");

            Assert.True(Send(s => s.ExecuteCommand(new Delete { Target = instance })).IsSuccess);
            // First with a filter gives null when no stored instance has that key.
            Assert.Null(Store.First<ApplicationInstance>("%ID = ?", instance.Key));
        }

        [Fact]
        public void AnInstancePastedIntoItsOwnFolderIsCopiedUnderTheNextFreeName()
        {
            var instance = NewInstance("Compressor");

            // The paste's own steps past the licence's reservation (CheckForLicenseInPaste), run by the test in the server's context.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => typeof(ApplicationFolder).GetMethod("PasteItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(c.DataProvider.First<ApplicationRoot>(), new object[] { new List<ApplicationFolder>(), new List<ApplicationInstance> { c.DataProvider.Open<ApplicationInstance>(instance.Key) }, (Action)(() => { }), true, new FailedPasteItemsInfo() }) == null);

            // The copy is the one Compressor instance other than the original.
            var copy = Store.All<ApplicationInstance>().Single(i => i.TemplateIdentifier == "Compressor" && i.Key != instance.Key);
            // A paste into the same folder names the copy with the original's identifier followed
            // by "_1".
            Assert.Equal(instance.Identifier + "_1", copy.Identifier);
            // The copy lands under the original's parent.
            Assert.Equal(instance.Parent.Key, copy.Parent.Key);
        }

        [Fact]
        public void AnImportedInstanceOfATakenNameComesBackAsAConflictAndARefusalKeepsTheStoredOne()
        {
            // A Boiler instance already stored, whose name the import below must clash with.
            NewInstance("Boiler");
            var exported = SendAnswering(Sys, r => new ExportApplicationFeedbackReply(), s => s.ExecuteCommand(new ApplicationExport { Target = Store.First<ApplicationRoot>(), FileExtension = ".xml" }));
            string file = Path.Combine(Folders.Temporary, ((ResultObjectList<string>)exported).Result[0]);
            ImportConflictFeedback asked = null;
            // The import asks for conflicts through ClientFeedbackProvider.Channel, not a callback
            // channel; this answer keeps the request in asked and refuses.
            ClientFeedbackProvider.Channel = r => { asked = (ImportConflictFeedback)r; return new ImportConflictFeedbackReply { Confirmed = false }; };

            // The import's own steps past the licence's reservation (LockItemsForImport), run by the test in the server's context.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                var root = c.DataProvider.First<ApplicationRoot>();
                // The exported file is opened and deserialized into records, which
                // DeserializeAndGetImportableItems then prepares against the root.
                var formatter = new Data.Externalization.SerializationProvider().OpenRead(file, null);
                var records = Application.Source.Helpers.ImportHelper.Deserialize(formatter);
                root.DeserializeAndGetImportableItems(formatter, records, new ImportInfo { ActualFilepath = "app.xml" }, new AppImportableObjectInfo());
                // The Boiler instance record among all folder records; Single since the file holds
                // one Boiler.
                var record = records.OfType<ApplicationFolderRecord>().SelectMany(f => f.ApplicationInstanceRecords).Single(r => r.RootRecord.TemplateIdentifier == "Boiler");
                var conflicts = new List<ConflictInstanceRecordInfo>();
                var links = new Dictionary<ApplicationInstanceRecord, long>();
                var result = new Instantiation.Transient.ImportResult();
                using (var scope = c.ServiceHub.CreateNewMultiCommitContextScope(c.DataProvider.Database, c.Info))
                {
                    // The import runs inside the scope's transaction and puts name clashes in
                    // conflicts instead of storing over them.
                    scope.ExecuteTransaction(() => record.Import(root, links, result, null, conflicts, null, false));
                    // Resolving the conflicts asks the client, whose refusal is given through the
                    // channel set above.
                    Application.Source.Helpers.ImportHelper.ResolveConflicts(scope, new List<ConflictWorkSpaceRecordInfo>(), conflicts, links, result, new Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>>());
                }

                return true;
            });

            // Exactly one conflict reached the client, and the name it offers differs from the
            // stored one.
            var conflict = Assert.Single(asked.ImportConflictObjectInfo.ConflictInstanceRecords);
            Assert.NotEqual(conflict.OldInstanceName, conflict.NewInstanceName);
            // The refusal keeps a single Boiler instance in the store.
            Assert.Single(Store.All<ApplicationInstance>().Where(i => i.TemplateIdentifier == "Boiler"));
        }

        [Fact]
        public void AnApplicationExportedAndImportedIntoAnEmptySystemBringsItsFolderAndInstance()
        {
            const string source = "AppTestExportFrom", target = "AppTestImportInto";
            // Two new systems with their own roots, one to export from and one empty one to import
            // into.
            foreach (var system in new[] { source, target })
                ServiceHub.Instance.Run(system, new ContextInfo { System = system }, c => { ApplicationRoot.CreateRootOnSystemCreation(null, null); return true; });
            server.Send(source, s => s.ExecuteCommand(new CreateFolder { Target = new Context(ServerFixture.ConnectionString, source).First<ApplicationRoot>(), DefaultFolderPath = "Mixing" }));
            // The instance is made in the source system's "Mixing" folder, so the import has a
            // folder and an instance to bring.
            var instance = NewInstance("Mixer", source, "Mixing");
            var exported = SendAnswering(source, r => new ExportApplicationFeedbackReply(), s => s.ExecuteCommand(new ApplicationExport { Target = new Context(ServerFixture.ConnectionString, source).First<ApplicationRoot>(), FileExtension = ".xml" }));
            string file = Path.Combine(Folders.Temporary, ((ResultObjectList<string>)exported).Result[0]);

            // The import's own steps past the licence's reservation (LockItemsForImport), run by the test in the server's context.
            ServiceHub.Instance.Run(target, new ContextInfo { System = target }, c =>
            {
                var root = c.DataProvider.First<ApplicationRoot>();
                var formatter = new Data.Externalization.SerializationProvider().OpenRead(file, null);
                var info = new AppImportableObjectInfo();
                root.DeserializeAndGetImportableItems(formatter, Application.Source.Helpers.ImportHelper.Deserialize(formatter), new ImportInfo { ActualFilepath = "app.xml" }, info);
                info.InstanceRecords.AddRange(info.FolderRecords.SelectMany(f => f.InstanceRecords)); // the client selects every instance shown
                var links = new Dictionary<ApplicationInstanceRecord, long>();
                var result = new Instantiation.Transient.ImportResult();
                using (var scope = c.ServiceHub.CreateNewMultiCommitContextScope(c.DataProvider.Database, c.Info))
                {
                    // The selected records are imported inside the transaction; the links gathered
                    // in links are created after it, within the same scope.
                    scope.ExecuteTransaction(() => root.ImportSelectedRecords(scope, info, result, new Dictionary<KeyValuePair<string, string>, List<AssetWorkspaceInstanceRecord>>(), links));
                    root.CreateLinksAfterImport(scope, links, result.LinksSummaryInfo, true);
                }

                return true;
            });

            // Single, since the target system held no instance before the import.
            var imported = new Context(ServerFixture.ConnectionString, target).All<ApplicationInstance>().Single();
            Assert.Equal(instance.Identifier, imported.Identifier);
            // The instance comes back under a folder of the same name.
            Assert.Equal("Mixing", imported.Parent.Identifier);
        }

        [Fact]
        public void AnOlderFileWithItsLinksInsideTwoFoldersGivesEachLinkOnce()
        {
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = "LinkedFrom" })).IsSuccess);
            Assert.True(server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = Store.First<ApplicationRoot>(), DefaultFolderPath = "LinkedTo" })).IsSuccess);
            var source = NewInstance("Agitator", Sys, "LinkedFrom");
            var destination = NewInstance("Strainer", Sys, "LinkedTo");
            var args = new CreateLinkArgs { SourceInstance = source, SourceInterface = source.ExposedInterfaces.Single(i => i.FullPath == "NullInterfaceRoleA"), DestinationInstance = destination, DestinationInterface = destination.ExposedInterfaces.Single(i => i.FullPath == "NullInterfaceRoleB") };
            // Links Agitator's A interface to Strainer's B, so the two instances in different
            // folders share one link.
            Assert.True(Send(s => s.TryExecuteCommandUsingTrigger(source, CommandTriggers.LinkCreationOnEmptyInterface, args, CommandInvokingEnvironments.All)).IsSuccess);
            string file = Path.Combine(Folders.Temporary, Path.GetRandomFileName() + ".xml");
            // A formatter file with no records of its own; the records come from the folder
            // records built below.
            File.WriteAllText(file, "<Formatter />");
            int links = 0;

            // An older file: no InterfaceLink records, the link kept inside the instance record of the first folder.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c =>
            {
                // A record for each of the two folders, each built from the stored folder with its
                // instances.
                var folders = new[] { "LinkedFrom", "LinkedTo" }.Select(f => new ApplicationFolderRecord(c.DataProvider.All<ApplicationFolder>().Single(x => x.Identifier == f), new Dictionary<ApplicationInstance, ApplicationInstanceRecord>())).ToList();
                // "LinkedFrom" holds only Agitator, so its folder record has one instance record.
                var record = folders[0].ApplicationInstanceRecords.Single();
                // The stored link is put into the older records list, as an older file keeps it,
                // not among the InterfaceLink records.
                record.OldInterfaceLinkRecords = new List<ApplicationInterfaceLinkRecord> { new ApplicationInterfaceLinkRecord(record.ApplicationInstance.InterfaceLinks.Single(), record.ApplicationInstance) };
                c.DataProvider.First<ApplicationRoot>().DeserializeAndGetImportableItems(Data.Externalization.SimpleFormatter.OpenRead(file), folders.Cast<Data.Externalization.IExternalizable>().ToList(), new ImportInfo { ActualFilepath = "app.xml" }, new AppImportableObjectInfo());
                // Counted after the records are prepared, when the older links have been turned
                // into the record's links.
                links = record.InterfaceLinkRecords.Count;
                return true;
            });

            // Exactly one link, though the link touches instances in both folders.
            Assert.Equal(1, links);
        }
    }
}
