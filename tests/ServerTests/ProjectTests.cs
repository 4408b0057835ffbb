/*
 * Drives the server fixture's project, executable, import and refinement commands, mostly in two
 * systems, Sys and Sup, plus fresh systems made through the console. The constructor gives Sys and
 * Sup their domain roots as system creation would. Helpers build data the way the clients do:
 * NewPage makes a supervision project with a page, NewInstance saves application templates in the
 * global system and instantiates one in Sup, and Assign sends a drop. Tests read results back
 * through Store, which reopens a Sup context on every access. SupervisionMachine installs and
 * connects the supervision tool for the refinement tests, and ImportMapping builds a whole system
 * for hardware mapping imports.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Queries;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class ProjectTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Sys and Sup persist across tests through the shared fixture, so whatever is created in
        /// them accumulates. That is why lookups below select items by their project's key.
        /// </summary>
        private const string Sys = "ProjTest";
        private const string Sup = "ProjSupervision";
        private readonly ServerFixture server;

        public ProjectTests(ServerFixture server)
        {
            this.server = server;
            // What the server does when a system is created (NewSystemCreated): the project, application and executable roots.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ProjectDomainRoot.CreateRootOnSystemCreation(null, null); return true; });
            // Sup also gets the application and executable roots that the instance and executable
            // tests need, while Sys gets only a project root. The constructor runs before every
            // test, so these creations repeat (see the test that checks the root is made once).
            ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup }, c => { ProjectDomainRoot.CreateRootOnSystemCreation(null, null); ApplicationRoot.CreateRootOnSystemCreation(null, null); Executable.DomainRoot.CreateRootOnSystemCreation(null, null); return true; });
        }

        /// <summary>
        /// Shared by every test instance; only the Store getter assigns it.
        /// </summary>
        private static Context store;

        /// <summary>A fresh view of Sup; the one before it gives its connection back (the data store's pool is shared with the server).</summary>
        private static Context Store
        {
            get
            {
                // Disposing the previous context returns its connection before a new one is opened
                // from the same pool.
                store?.Dispose();
                return store = new Context(ServerFixture.ConnectionString, Sup);
            }
        }

        /// <summary>A supervision project created as the client creates one, with a page: a container of the project.</summary>
        private Vjc.Project.Page NewPage()
        {
            // The command targets the first project root in Sup.
            var created = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateSupervision { Target = Store.First<ProjectDomainRoot>() }));
            // The project just created is taken to be the one with the largest key, because Sup
            // also holds every earlier test's projects.
            var project = Store.All<Vjc.Project.VjcProject>().OrderBy(p => p.Key).Last();
            var page = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.CreatePage { Target = project }));
            // Both results are checked at once, and the failure message joins their reasons.
            Assert.True(created.IsSuccess && page.IsSuccess, created.ReasonForFailure + page.ReasonForFailure);
            // Single also requires that the new project has exactly one page.
            return Store.All<Vjc.Project.Page>().Single(p => p.ParentProject.Key == project.Key);
        }

        /// <summary>An instance of a saved template (including a saved facet template of the type given), put in place behind the licence as ApplicationTests' NewInstance does.</summary>
        private ApplicationInstance NewInstance(string template, System.Type facet = null, string facetInterface = null)
        {
            // Templates can only be created once the global template root exists.
            ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, c => Templatization.Root.GetOrCreateRoot() != null);
            var created = NewTemplate(typeof(Templatization.Composites.Application));
            if (facet != null)
            {
                // The facet included, shown always (as the editor's rules table sets it), its $InstanceID bound to the instance's (as the wizard binds it).
                var included = ((ResultObject<Templatization.Element>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateInclude { Aggregate = created, BaseTemplate = Save(Including(NewTemplate(facet), facetInterface), template + "Data"), Position = new Templatization.Position(100, 100) }))).Result;
                var store = new Context(ServerFixture.ConnectionString, Context.GlobalName);
                // The include and the template's $InstanceID parameter are reloaded by key from a
                // new global context, so they come from the store rather than from the command
                // results.
                var include = store.First<Templatization.Include>("%ID = ?", included.Key);
                var source = store.First<Templatization.Template>("%ID = ?", created.Key).Elements.OfType<Templatization.Parameter>().First(p => p.Identifier == "$InstanceID");
                // Collect searches the include's members for exposed parameters and picks the one
                // named $InstanceID, so the instance's own ID feeds the facet's.
                var bound = server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateBinding { Aggregate = created, Source = source, Destination = Templatization.Helper.Collect<Templatization.ExposedParameter>(include.Members).First(p => p.Identifier == "$InstanceID") }));
                var shown = server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.UpdateRuleableProperty { Aggregate = created, Ruleable = include, Property = "Always", Value = Core.Enums.RuleType.Always }));
                // The binding and the rule are checked together, and the message joins both
                // reasons.
                Assert.True(shown.IsSuccess && bound.IsSuccess, shown.ReasonForFailure + bound.ReasonForFailure);
            }

            // Save gives version 1.0.0, which is the version CreateInstance asks for below.
            Save(created, template);
            long key = 0;
            // The assignment inside the lambda captures the key, and a key above zero counts as a
            // created instance.
            Assert.True(ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup }, c => (key = c.DataProvider.First<ApplicationRoot>().CreateInstance(template, "1.0.0").Key) > 0));
            // The instance is returned as read through Store, not as the object built inside Run.
            return Store.First<ApplicationInstance>("%ID = ?", key);
        }

        private Templatization.BaseTemplate NewTemplate(System.Type type)
        {
            // The type is passed by its full name. The template returned stays locked for editing
            // until Save unlocks it.
            return ((ResultObject<Templatization.BaseTemplate>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateTemplate { Type = type.FullName }))).Result;
        }

        /// <summary>Saves a template as the editor does, then closes it (its lock let go).</summary>
        private Templatization.BaseTemplate Save(Templatization.BaseTemplate created, string name)
        {
            // The template acts as its own original and keeps its state, receiving the name given,
            // version 1.0.0 and an empty location list.
            var saved = ((ResultObject<Templatization.Commands.SaveTemplateResult>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.SaveTemplate { Target = created, Original = created, Locations = new List<Entity>(), NewIdentifier = name, NewVersion = new System.Version(1, 0, 0), NewState = created.State, OldState = created.State }))).Result.BaseTemplate;
            // The saved template is unlocked and returned, so a later include or instance can use
            // it.
            server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.UnlockTemplate { Target = saved }));
            return saved;
        }

        /// <summary>A drop on a project item as the client sends it, within a context of the system (as ApplicationTests' Send).</summary>
        private Result Assign(ProjectItem target, long projectKey, long containerKey, Entity moved)
        {
            // One moved item, with the drop target as its new parent.
            var args = new MoveArgs { MovedItem = new List<MoveOperationItem> { new MoveOperationItem { MovedEntity = moved, LatestParent = target } } };
            Result result = null;
            // Sent from within a Sup context. The comparison to null only gives Run's lambda a
            // bool; the reply is read from the captured variable and Run's own result is ignored.
            ServiceHub.Instance.Run(Sup, null, c => (result = server.Send(Sup, s => s.ExecuteCommand(new Assign { Target = target, ProjectKey = projectKey, ContainerKey = containerKey, Arguments = args }))) == null);
            return result;
        }

        [Fact]
        public void ACreatedProjectGetsItsExecutableGroup()
        {
            var project = NewPage().ParentProject;

            // Creating the supervision project alone gives it exactly one executable group.
            Assert.Single(Store.All<Executable.ExecutableGroup>().Where(g => g.TargetProject.Key == project.Key));
        }

        [Fact]
        public void AnEmptyPageIsGenerated()
        {
            var page = NewPage();

            // For a page, ProjectKey is its parent project's key and ContainerKey is its own.
            var result = server.Send(Sup, s => s.ExecuteCommand(new GenerateContainer { Target = page, ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The reply is a GenerationResult, not just a plain success.
            Assert.IsType<GenerationResult>(result);
        }

        [Fact]
        public void AGeneratedPageIsRegenerated()
        {
            var page = NewPage();
            // The first generation's result is not checked; the regeneration only needs a
            // generated page to work on.
            server.Send(Sup, s => s.ExecuteCommand(new GenerateContainer { Target = page, ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));

            var result = server.Send(Sup, s => s.ExecuteCommand(new RegenerateContainer { Target = page, ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
        }

        [Fact]
        public void TwoPagesOfAProjectAreGeneratedTogether()
        {
            var page = NewPage();
            // Adds a second page to the same project.
            server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.CreatePage { Target = page.ParentProject }));
            // Cast to object because the multi-container commands take their targets as objects.
            var pages = Store.All<Vjc.Project.Page>().Where(p => p.ParentProject.Key == page.ParentProject.Key).Cast<object>().ToList();

            // Both pages go in AllTargets, and the first page supplies ContainerKey.
            var result = server.Send(Sup, s => s.ExecuteCommand(new GenerateMultiContainers { AllTargets = pages, ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Confirms the command received both pages, not just the one NewPage made.
            Assert.Equal(2, pages.Count);
        }

        [Fact]
        public void TwoTagContainersOfAClusterAreDeletedTogether()
        {
            var project = NewPage().ParentProject;
            var cluster = Store.All<Vjc.Project.Cluster>().Single(c => c.Parent.Key == project.Key);
            // Keys taken before the creation, so the two new containers can be told apart from
            // those already in Sup.
            var before = Store.All<Vjc.Project.TagContainer>().Select(t => t.Key).ToList();
            for (var i = 0; i < 2; i++)
            {
                // The target is a new Tags node that names the cluster by key.
                server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateTagContainer { Target = new Vjc.Project.Tags { TargetKey = cluster.Key } }));
            }
            var added = Store.All<Vjc.Project.TagContainer>().Where(t => !before.Contains(t.Key)).Cast<object>().ToList();

            // The first added container supplies ContainerKey.
            var result = server.Send(Sup, s => s.ExecuteCommand(new DeleteMultiContainer { AllTargets = added, ContainerKey = ((Entity)added[0]).Key }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal(2, added.Count);
            // Neither of the two added containers remains in the store.
            Assert.Empty(Store.All<Vjc.Project.TagContainer>().Where(t => added.Cast<Entity>().Any(a => a.Key == t.Key)));
        }

        [Fact]
        public void AnInstanceWithoutFacetsIsAssignedToASupervisionProjectAndPlacesNoFacet()
        {
            var project = NewPage().ParentProject;
            // No facet type is given, so the template includes no facet.
            var instance = NewInstance("AssignPump");

            var result = Assign(project, project.Key, 0, instance);

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // An instance without facets leaves no project facet carrying its key.
            Assert.Empty(Store.All<ProjectFacet>().Where(f => f.InstanceKey == instance.Key));
        }

        [Fact]
        public void AnAssignedDataFacetIsUnassigned()
        {
            var project = NewPage().ParentProject;
            // With a data facet template included always, the instance has a facet that assignment
            // turns into a project facet.
            var instance = NewInstance("UnassignPump", typeof(Vjc.Templatization.Data));
            Assert.True(Assign(project, project.Key, 0, instance).IsSuccess);
            var facets = Store.All<ProjectFacet>().Where(f => f.InstanceKey == instance.Key).Cast<object>().ToList();

            var result = server.Send(Sup, s => s.ExecuteCommand(new Unassign { AllTargets = facets, ProjectKey = project.Key }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Assignment produced exactly one project facet.
            Assert.Single(facets);
            // After the unassign, no project facet of the instance remains.
            Assert.Empty(Store.All<ProjectFacet>().Where(f => f.InstanceKey == instance.Key));
        }

        /// <summary>The project facet of an instance's data facet assigned to a supervision project, its tag container generated.</summary>
        private ProjectFacet GeneratedFacet(string template)
        {
            var project = NewPage().ParentProject;
            var instance = NewInstance(template, typeof(Vjc.Templatization.Data));
            Assign(project, project.Key, 0, instance);
            // The project facet's parent is the container it was placed in, and that container is
            // what gets generated.
            var container = Store.All<ProjectFacet>().Single(f => f.InstanceKey == instance.Key).Parent;
            var generated = server.Send(Sup, s => s.ExecuteCommand(new GenerateContainer { Target = container, ProjectKey = project.Key, ContainerKey = container.Key }));
            Assert.True(generated.IsSuccess, generated.ReasonForFailure);
            // Read again after generation so the returned facet carries its new generation state.
            return Store.All<ProjectFacet>().Single(f => f.InstanceKey == instance.Key);
        }

        [Fact]
        public void AnAssignedDataFacetIsGeneratedUnderItsInstancesIdentifier()
        {
            var facet = GeneratedFacet("GeneratedPump");

            // Generation marked the facet as generated.
            Assert.Equal(GenerationState.Generated, facet.GenerationState);
            // The facet takes its instance's identifier.
            Assert.Equal(Store.First<ApplicationInstance>("%ID = ?", facet.InstanceKey).Identifier, facet.Identifier);
        }

        [Fact]
        public void AGeneratedFacetUnassignedIsReassigned()
        {
            var facet = GeneratedFacet("ReassignPump");
            // The same target list serves the unassign and the reassign.
            var targets = new List<object> { facet };
            server.Send(Sup, s => s.ExecuteCommand(new Unassign { AllTargets = targets, ProjectKey = facet.ProjectKey }));
            // The unassign is checked through the stored state, since its result is not kept.
            Assert.Equal(AssignmentState.Unassigned, Store.First<ProjectFacet>("%ID = ?", facet.Key).AssignmentState);

            var result = server.Send(Sup, s => s.ExecuteCommand(new Reassign { AllTargets = targets, ProjectKey = facet.ProjectKey }));

            // A supervision data facet comes back as newly assigned, due for regeneration.
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal(AssignmentState.AssignmentCreated, Store.First<ProjectFacet>("%ID = ?", facet.Key).AssignmentState);
            Assert.Equal(GenerationState.Modified, Store.First<ProjectFacet>("%ID = ?", facet.Key).GenerationState);
        }

        [Fact]
        public void AGeneratedFacetUnlinkedIsRelinkedForRegeneration()
        {
            var facet = GeneratedFacet("RelinkPump");
            var targets = new List<object> { facet };
            var unlinked = server.Send(Sup, s => s.ExecuteCommand(new Unlink { AllTargets = targets, ProjectKey = facet.ProjectKey }));
            // Unlinking leaves a generated facet in the Unlinked state.
            Assert.Equal(GenerationState.Unlinked, Store.First<ProjectFacet>("%ID = ?", facet.Key).GenerationState);

            var result = server.Send(Sup, s => s.ExecuteCommand(new Relink { AllTargets = targets, ProjectKey = facet.ProjectKey }));

            Assert.True(unlinked.IsSuccess && result.IsSuccess, unlinked.ReasonForFailure + result.ReasonForFailure);
            // Relinking does not restore Generated; the facet becomes Modified so the next
            // generation picks it up.
            Assert.Equal(GenerationState.Modified, Store.First<ProjectFacet>("%ID = ?", facet.Key).GenerationState);
        }

        [Fact]
        public void AutoAssignIsSwitchedOnForAProject()
        {
            var project = NewPage().ParentProject;

            // Switches on automatic facet assignment for the project.
            var result = server.Send(Sup, s => s.ExecuteCommand(new AutoAssign { Target = project, AutoAssignFacets = true }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The flag is read back from the stored project, not from the command's reply.
            Assert.True(Store.First<Project.Project>("%ID = ?", project.Key).AutoAssignFacets);
        }

        [Fact]
        public void ADropHoldingNoInstanceNorFacetAssignsNothing()
        {
            var page = NewPage();

            // Dropping the page itself is neither an instance nor a facet. Note that the expected
            // reason ends with a space.
            var result = Assign(page.ParentProject, page.ParentProject.Key, 0, page);

            Assert.False(result.IsSuccess);
            Assert.Equal("Unable to find instance or facet. ", result.ReasonForFailure);
        }

        [Fact]
        public void APageTakesNoAssignment()
        {
            var page = NewPage();

            // The page is both the drop target and the moved item, and the failed reply still
            // reports the page as its container.
            var result = Assign(page, page.ParentProject.Key, page.Key, page);

            Assert.False(result.IsSuccess);
            Assert.Equal(page.Key, ((ResultObject<AssignResult>)result).Result.ContainerKey);
        }

        [Fact]
        public void TheProjectRootIsMadeOnceAndHoldsNoProjectUntilOneIsCreated()
        {
            // A second creation on top of the constructor's; the store must still hold a single
            // root.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ProjectDomainRoot.CreateRootOnSystemCreation(null, null); return true; });
            // Both reads go through the fixture's query service rather than the command service.
            var root = (ResultObject<ProjectDomainRoot>)server.Send(server.Queries, Sys, q => q.ExecuteQuery(new GetProjectRoot()));
            var projects = (ResultObjectList<Project.Project>)server.Send(server.Queries, Sys, q => q.ExecuteQuery(new GetControlProjectsList()));

            Assert.Single(new Context(ServerFixture.ConnectionString, Sys).All<ProjectDomainRoot>());
            Assert.True(root.IsSuccess);
            // No test creates a project in Sys, so its root and project list stay empty.
            Assert.Empty(root.Result.Projects);
            Assert.Empty(projects.Result);
        }

        [Fact]
        public void MovingFacetsBetweenContainersTheStoreDoesNotHoldMovesNothing()
        {
            // Keys that Sys does not hold, and an empty list of facets to move.
            var args = new MoveFacetArgs { SourceContainerKey = 9001, TargetContainerKey = 9002, ProjectKey = 9000, SourceFacets = new List<ProjectFacet>() };
            var result = server.Send(Sys, s => s.ExecuteCommand(new MoveFacet { Target = "Project.Naming", Arguments = args }));

            Assert.False(result.IsSuccess);
            // The failure comes with no reason at all.
            Assert.Null(result.ReasonForFailure);
        }

        [Fact]
        public void TheProjectExplorerStaysClosedWhileTheLicenceRefusesTheInstanceCount()
        {
            // The licence in the test setup refuses the instance count, so the query's answer
            // carries the refusal.
            var result = server.Send(server.Queries, "Global", q => q.ExecuteQuery(new CanOpenProjectExplorer()));

            var answer = ((ResultObject<CanOpenProjectExplorerResult>)result).Result;
            Assert.False(answer.IsSuccess);
            Assert.StartsWith("Unable to open Project Explorer.", answer.Reason);
        }

        [Fact]
        public void ARefinementIsRefusedOnATargetThatCannotBeRefined()
        {
            // A string target cannot be refined, and the reason names the command.
            var result = server.Send("Global", s => s.ExecuteCommand(new StartRefinement { Target = "Project.Naming" }));

            Assert.False(result.IsSuccess);
            Assert.Equal("StartRefinement cannot be executed on this target.", result.ReasonForFailure);
        }

        [Fact]
        public void AGenerateAndBuildOfASupervisionExecutableWhoseTagContainerHasNoIoDeviceComesBackWithItsFault()
        {
            var executable = MappedExecutableWithoutIoDevice();

            // Sent for an executable whose tag container has no I/O device, so the build reports a
            // fault.
            var result = server.Send(Sup, s => s.ExecuteCommand(new Executable.Commands.GenerateAndBuild { Target = executable, ExecutableKey = executable.Key }));

            Assert.False(result.IsSuccess);
            Assert.IsType<Executable.GenerateAndBuildFault>(result.Fault);
            // The reason starts with the list of tag containers lacking a device.
            Assert.StartsWith("No IODevice('s) configured for the following tag Container('s)", result.ReasonForFailure);
        }

        [Fact]
        public void AGenerateAndBuildWhoseInvocationTheClientCancelledComesBackAborted()
        {
            var executable = MappedExecutableWithoutIoDevice();
            // The GUID that links the cancellation to the command sent below.
            var invocation = System.Guid.NewGuid();
            // The client's abort of the operation (Session.CancelInvocation), told to the server's hosting service.
            var factory = new System.ServiceModel.ChannelFactory<CommunicationContracts.ServiceContract.IHostingService>(FoundationUtils.WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(), new System.ServiceModel.EndpointAddress(Kernel.Handler.Addresses[typeof(CommunicationContracts.ServiceContract.IHostingService)]));
            // The cancellation is registered before the command is even sent, so the server
            // already knows about it when the command arrives.
            factory.CreateChannel().CancelInvocation(server.SessionId, invocation);
            // Abort closes the factory and its channel without a graceful close.
            factory.Abort();

            var result = server.Send(Sup, s =>
            {
                // The InvocationID header ties this command to the cancelled invocation; its value
                // has to be the GUID passed to CancelInvocation.
                System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader("InvocationID", "urn:pe", invocation));
                return s.ExecuteCommand(new Executable.Commands.GenerateAndBuild { Target = executable, ExecutableKey = executable.Key });
            });

            // The generation's first record of an action ends it (the build never starts) and nothing of it is kept.
            Assert.IsType<FoundationEssentials.FaultContracts.AbortFault>(result.Fault);
            // Both values are compared as one array, so a failure shows the reason and the built
            // state together.
            Assert.Equal(new object[] { "The operation is aborted.", Executable.BuiltState.NotBuilt }, new object[] { result.ReasonForFailure, Store.First<Vjc.Executable.VjcExecutable>("%ID = ?", executable.Key).BuiltState });
        }

        /// <summary>A new supervision project's executable, its cluster's client mapped to a station, a tag container without I/O device in it.</summary>
        private Vjc.Executable.VjcExecutable MappedExecutableWithoutIoDevice()
        {
            var project = NewPage().ParentProject;
            // The new project has exactly one cluster.
            var cluster = Store.All<Vjc.Project.Cluster>().Single(c => c.Parent.Key == project.Key);
            // A tag container with no I/O device, which is the fault the build test reports.
            server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateTagContainer { Target = new Vjc.Project.Tags { TargetKey = cluster.Key } }));
            // A client service in the cluster; it is mapped to the station below.
            server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateClient { Target = new Vjc.Project.VjcServices { TargetKey = cluster.Key } }));
            server.Send(Sup, s => s.ExecuteCommand(new Executable.Commands.CreateExecutable { Target = Store.All<Executable.ExecutableGroup>().Single(g => g.TargetProject.Key == project.Key) }));
            // The executable just created in the project's group, picked by its group's target
            // project.
            var executable = Store.All<Vjc.Executable.VjcExecutable>().Single(e => e.Parent.TargetProject.Key == project.Key);
            // A station of the topology and a supervision hardware template, as the template editor makes it.
            Topology.StationNode station = null;
            // Runs under the fixture's session as an engineering client, the context the topology
            // and template creation work in.
            ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup, Session = new ClientSession(server.SessionId, null, ClientType.Engineering, "localhost", 0) }, c =>
            {
                Topology.DomainRoot.CreateRootOnSystemCreation(null, null);
                Templatization.Root.GetOrCreateRoot();
                // Only one Supervision hardware family template is made across the tests, because
                // a second one would be asked about.
                if (!Templatization.Domain.GetTemplatesFromAttribute("Hardware Family", "Supervision").Any())
                {
                    // An approved generic facet template at 1.0.0 whose display name is
                    // Supervision.
                    var template = (Templatization.Template)Templatization.Root.CreateTemplate(null, typeof(Templatization.Facets.Generic).FullName, "$Supervision", new System.Version(1, 0, 0), Templatization.StateType.Approved, "Create", "Supervision");
                    template.CreateAttribute("Hardware Family", "Supervision");
                    // Publishing the creation event with Compile set compiles the template.
                    c.ServiceHub.MessageBus.Publish(Templatization.Root.Instance, new Templatization.Events.TemplateCreatedEvent(new List<Templatization.BaseTemplate> { template }, Templatization.TemplateAction.Create) { Compile = true });
                }

                // The station is created under the topology root and captured for use outside the
                // lambda.
                station = (Topology.StationNode)Topology.DomainRoot.Instance.Create(folder => Topology.StationNode.Create());
                return true;
            });
            // The supervision service goes on the computer hardware whose root entity is the new
            // station.
            var handler = server.Send(Sup, s => s.ExecuteCommand(new Callenix.Topology.Commands.CreateSupervisionService { Target = Store.All<Topology.ComputerHardware>().Single(h => h.RootEntity.Key == station.Key) }));
            // Maps the cluster's client to the station as its engine.
            var mapped = server.Send(Sup, s => s.ExecuteCommand(new Executable.Commands.MapService { Target = executable, Engine = Store.First<Topology.StationNode>("%ID = ?", station.Key), Service = Store.All<Vjc.Project.Client>().Single(c => c.Parent.Key == cluster.Key) }));
            Assert.True(handler.IsSuccess && mapped.IsSuccess, handler.ReasonForFailure + mapped.ReasonForFailure);
            return executable;
        }

        /// <summary>A hardware mapping CSV file (the header and the lines given) imported into a new supervision executable as the client sends it.</summary>
        private Result Import(string header, string line, out long executableKey)
        {
            // A new project in Sup, so the executable below is the only one of that project.
            var project = NewPage().ParentProject;
            server.Send(Sup, s => s.ExecuteCommand(new Executable.Commands.CreateExecutable { Target = Store.All<Executable.ExecutableGroup>().Single(g => g.TargetProject.Key == project.Key) }));
            var executable = Store.All<Vjc.Executable.VjcExecutable>().Single(e => e.Parent.TargetProject.Key == project.Key);
            // A unique file name per call, so imports never read each other's files.
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".csv");
            // The header and one line, each ending in CRLF.
            System.IO.File.WriteAllText(file, header + "\r\n" + line + "\r\n");
            executableKey = executable.Key;
            // The executable is named twice, as the command's target and as a string ID in the
            // arguments.
            var args = new Executable.Commands.Arguments.ImportHardwareMappingArgs { CsvFilePath = file, ExecutableId = executable.Key.ToString() };
            return server.Send(Sup, s => s.ExecuteCommand(new Executable.Commands.ImportHardwareMappingCommand { Target = executable, ImportHardwareMappingArgs = args }));
        }

        /// <summary>
        /// Nine columns: the hardware side first, then the application side. The import names any
        /// column it cannot find (see the test that renames AppFacet).
        /// </summary>
        private const string MappingHeader = "HWInstance,HWTemplate,HWMappingInterface,HWInterfaceType,AppInstance,AppFacet,AppTemplate,AppMappingInterface,AppInterfaceType";

        [Fact]
        public void AHardwareMappingOfADeviceTheTopologyLacksIsImportedAsSkippedAndItsStagedRowsAreCleaned()
        {
            // The line names device PLC1, which no station in the topology holds, so its only
            // mapping is invalid.
            var result = (Executable.Commands.ImportMappingResult)Import(MappingHeader, "PLC1,Rack,Rack.Slot1,Mapping/Port1,Pump1,Data,PumpData,Out,Mapping/Port2", out var key);

            Assert.False(result.IsSuccess);
            Assert.Equal("Import not successful because all mappings are invalid", result.ReasonForFailure);
            // The message is built from the line: HWInstance PLC1 and HWMappingInterface
            // Rack.Slot1 give "PLC1_Rack.Slot1", and AppFacet Data with AppInstance Pump1 give
            // "Data.Pump1".
            Assert.Equal(new[] { "Mapping with PLC1_Rack.Slot1 : Data.Pump1 is skipped because value does not exist." }, result.InvalidMappings);
            // Opens Sup's own database directly. Enlist=false keeps the connection out of any
            // ambient transaction.
            using (var connection = new Npgsql.NpgsqlConnection(ServerFixture.ConnectionString + ";Database=" + Context.SqlDatabaseName(Sup) + ";Enlist=false"))
            using (var command = new Npgsql.NpgsqlCommand("SELECT count(*) FROM importhardwaremappingdata WHERE executableid = @p0", connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("p0", key.ToString());
                // The staging table keeps the executable ID as text. A count of 0L (PostgreSQL's
                // count is a bigint) means every row the import staged was removed.
                Assert.Equal(0L, command.ExecuteScalar());
            }
        }

        [Fact]
        public void AHardwareMappingFileWithAHeaderOfAnotherNameIsRefusedNamingIt()
        {
            // Only the header differs from a valid one; the line's application columns are left
            // empty.
            var result = Import(MappingHeader.Replace("AppFacet", "AppFac"), "PLC1,Rack,Rack.Slot1,Mapping/Port1,,,,,", out _);

            Assert.False(result.IsSuccess);
            Assert.Equal("Import not successful because of missing or incorrect column header(s). 'AppFac'", result.ReasonForFailure);
        }

        /// <summary>
        /// A machine of the supervision tool: the tool installed there (see <see cref="Install"/>), its host agent (the
        /// stand-in) registering the slot the server's tool configuration declares (the tests' configuration, its tool the
        /// supervision tool), and the tool's connector connected to the server and prepared as the machine prepares it when
        /// it starts the tool. Disposed, or failing while it is built, the slot and the host agent are gone.
        /// </summary>
        internal sealed class SupervisionMachine : System.IDisposable
        {
            /// <summary>
            /// Installs the supervision tool as its installer leaves a machine (its registry key, its ini, a master.dbf that
            /// links no project, the compiler stand-in in its bin folder) at the test assembly's start, before part 045 reads
            /// the installation (once per process); the tests' data directory starts empty.
            /// </summary>
            [System.Runtime.CompilerServices.ModuleInitializer]
            internal static void Install()
            {
                // A fixed folder under temp. Whatever an earlier run left there is deleted first,
                // together with the tests' data directory.
                var install = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vjc_tool");
                foreach (var earlier in new[] { install, Context.DataDirectory })
                {
                    if (System.IO.Directory.Exists(earlier))
                    {
                        System.IO.Directory.Delete(earlier, true);
                    }
                }

                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(install, "User"));
                var master = System.IO.Path.Combine(install, "User", "master.dbf");
                // Leaves master.dbf with no rows, so no project is linked when the tool starts.
                new Vjc.Tools.Dbf.SupervisionDbf(System.IO.Path.GetDirectoryName(master)).DeleteAllRows(master);
                // The ini points the tool's user and data folders into this installation and its
                // bin folder at the test output folder.
                System.IO.File.WriteAllText(System.IO.Path.Combine(install, "Citect.ini"), "[CtEdit]\r\nUser=" + System.IO.Path.Combine(install, "User") + "\r\nData=" + install + "\r\nBin=" + System.AppDomain.CurrentDomain.BaseDirectory + "\r\nUpgrade=0\r\n");
                // The registry key through which the installation is found, naming the ini and the
                // bin folder.
                using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Citect\SCADA Installs\8.0"))
                {
                    key.SetValue("DefaultINIPath", System.IO.Path.Combine(install, "Citect.ini"));
                    key.SetValue("BinFolder", System.AppDomain.CurrentDomain.BaseDirectory);
                }
                // Copies the compiler built by a sibling project into the output folder that
                // serves as bin, overwriting any copy an earlier run left.
                System.IO.File.Copy(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, @"../../../../stubs/SupervisionCompiler/bin/Debug/CtCmp32.exe"), System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "CtCmp32.exe"), true);
            }

            public SupervisionMachine()
            {
                // The tool ID comes from the connector's ToolConnector attribute, and Single
                // requires exactly one such attribute.
                var tool = typeof(Vjc.Connector.ToolConnector).GetCustomAttributes(typeof(VmEssentials.Connector.ToolConnectorAttribute), false).Cast<VmEssentials.Connector.ToolConnectorAttribute>().Single().ToolId;
                var configuration = FoundationServices.PlatformServiceHub.Instance.Configuration;
                var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".config");
                // A temporary copy of the server's configuration, with one quoted tool name
                // replaced by this tool's ID.
                System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(configuration.XmlConfigFile).Replace("\"ControlExpert\"", "\"" + tool + "\""));
                FoundationServices.PlatformServiceHub.Instance.Configuration = new FoundationUtils.Configuration.ConfigurationFile(false, file);
                // The host agent registers its slots while the copy is in force.
                Host.Register(Kernel.Handler.Addresses[typeof(VmEssentials.Services.IHostAgentService)], "Server", 5);
                // The original configuration is restored right after, so later code reads it
                // unchanged.
                FoundationServices.PlatformServiceHub.Instance.Configuration = configuration;
                try
                {
                    // Exactly one supervision tool slot must have been registered.
                    Slot = Vjc.Connector.VmCommands.VjcToolConnector.GetAllScadaToolSlots().Single();
                    connector = new Vjc.Connector.ToolConnector(new VmEssentials.Connector.ConstructorInfo { ToolInfo = Slot.ToolInfo, VmInfo = new VmEssentials.Info.VmInfo("MockupVm.4.4"), Logger = NLog.LogManager.GetLogger("Vm"), TerminalSessionId = 11 });
                    var service = Kernel.Handler.Addresses[typeof(VmEssentials.Services.IToolConnectorService)];
                    // The server address is the tool connector service's URI with its port lowered
                    // by two and its path set to "/", e.g. port 8010 becomes 8008.
                    connector.Connect("Server", new System.UriBuilder(service) { Port = service.Port - 2, Path = "/" }.Uri.ToString(), "localhost", 0, 5);
                    var transfer = new VmHost.FileTransfer();
                    // Gives the connector its file transfer, a repository cache built on that
                    // transfer, and a window manager.
                    connector.Assign(transfer, new RepositoryCache.Provider(transfer, new FoundationUtils.Configuration.ReadOnlyConfiguration()), new VmHost.WindowManager(), null);
                    // Prepared as the machine's agent prepares a tool (the connector's contract): the session's first
                    // preparation, which reads the projects the tool lists and resets it, with no graphics program running,
                    // as the agent's CanExecute asks (one that an earlier machine of this process left running shut first).
                    Vjc.Tools.VjcSession.Installed.ShutdownSession();
                    connector.PrepareAfterCanExecute();
                }
                catch
                {
                    // Clears the slots and the host agent even when construction failed; the
                    // connector may still be null here, which Dispose allows for.
                    Dispose();
                    throw;
                }
            }

            /// <summary>
            /// Stays null when construction fails before the connector is built.
            /// </summary>
            private readonly Vjc.Connector.ToolConnector connector;

            /// <summary>
            /// Created together with the instance, before the constructor registers it.
            /// </summary>
            public VmHost.HostAgent Host { get; } = new VmHost.HostAgent("localhost", 11);

            public ToolSlotManager.ToolSlot Slot { get; }

            public void Dispose()
            {
                // Removes every supervision slot the connector lists, not only Slot.
                foreach (var slot in Vjc.Connector.VmCommands.VjcToolConnector.GetAllScadaToolSlots())
                {
                    FoundationServices.PlatformServiceHub.Instance.ResourceManager.Remove(slot.Identity);
                }
                // The host agent is unregistered from its own service.
                Host.Service.UnregisterHostAgent(Host.HostAgentInfo);
                connector?.Dispose();
            }
        }

        [Fact]
        public void ARefinementOfASupervisionProjectIsStartedInAFreeSupervisionToolSlotSavedAndStopped()
        {
            var project = NewPage().ParentProject;
            using (var machine = new SupervisionMachine())
            {
                // The refinement of the whole project goes to the free slot of the machine.
                var started = server.Send(Sup, s => s.ExecuteCommand(new StartRefinement { Target = project }));

                // The slot is taken, its machine started and the project refined by the tool there.
                Assert.True(started.IsSuccess, started.ReasonForFailure);
                // The slot is now in use, and its machine's index appears among the VMs the host
                // started.
                Assert.Equal(FoundationEssentials.ResourceState.InUse, machine.Slot.State);
                Assert.Contains(machine.Slot.VmIndex, machine.Host.StartedVms);

                var saved = server.Send(Sup, s => s.ExecuteCommand(new SaveRefinement { Target = project }));
                Assert.True(saved.IsSuccess, saved.ReasonForFailure);
                // A save sets the project's last refined time to within the past minute.
                Assert.True(Store.First<Vjc.Project.VjcProject>("%ID = ?", project.Key).LastRefinedTime > System.DateTime.Now.AddMinutes(-1));

                var stopped = server.Send(Sup, s => s.ExecuteCommand(new StopRefinement { Target = project }));
                Assert.True(stopped.IsSuccess, stopped.ReasonForFailure);
            }
        }

        [Fact]
        public void APageRefinementIsStartedInAFreeSupervisionToolSlotAndClosed()
        {
            var page = NewPage();
            using (var machine = new SupervisionMachine())
            {
                // A page refinement names its project and page by key.
                var started = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.StartPageRefinement { ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));

                Assert.True(started.IsSuccess, started.ReasonForFailure);
                // The slot's session data under PageEditSession holds one edit session for this
                // page.
                Assert.Equal(page.Key, machine.Slot.GetSessionData<List<Vjc.Project.Helpers.PageEditSession>>("PageEditSession").Single().PageKey);

                var closed = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.ClosePageRefinement { ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));
                Assert.True(closed.IsSuccess, closed.ReasonForFailure);
                // Closing the refinement removes the session data entirely.
                Assert.Null(machine.Slot.GetSessionData<List<Vjc.Project.Helpers.PageEditSession>>("PageEditSession"));
            }
        }

        /// <summary>A system made as the console makes one; its namespace.</summary>
        private static string NewSystem()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            // The system is found by the name the console returned, and its namespace is what the
            // commands address.
            return new Context(ServerFixture.ConnectionString, Context.GlobalName).First<Systems.PeSystem>("Identifier = ?", name).Namespace;
        }

        /// <summary>A supervision project created in the system, exported as the client exports it (all its nodes selected); the package on the server.</summary>
        private string ExportedProject(string system, string pageTemplate = null)
        {
            var root = new Context(ServerFixture.ConnectionString, system).First<ProjectDomainRoot>();
            // The new system has no other supervision project, so Single below finds this one.
            server.Send(system, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateSupervision { Target = root }));
            if (pageTemplate != null)
            {
                // A page template of the project's own, saved as the page template editor saves it.
                var created = new List<Vjc.Project.PageStyleSettingTransient> { new Vjc.Project.PageStyleSettingTransient { PageStyleIdentifier = pageTemplate, Description = "Plant" } };
                var none = new List<Vjc.Project.PageStyleSettingTransient>();
                var project = new Context(ServerFixture.ConnectionString, system).All<Vjc.Project.VjcProject>().Single();
                // A null fault counts as success; the template is created and nothing is modified
                // or deleted.
                Assert.Null(server.Send(system, s => s.ExecuteCommand(new Vjc.Project.Commands.SavePageStyles { Target = project, CreatedPageStyleSettings = created, ModifiedPageStyleSettings = none, DeletedPageStyles = none })).Fault);
            }

            // The export tree as the server builds it, used unchanged, which means every node is
            // selected.
            var tree = ((ResultObject<NodeItem>)server.Send(system, s => s.ExecuteCommand(new GetProjectExportData { Target = root }))).Result;
            var exported = (ResultObject<string>)server.Send(system, s => s.ExecuteCommand(new ExportProjects { Target = root, RootNodeItem = tree }));
            // The reply is a file name relative to the temporary folder, so the full path is built
            // here.
            return System.IO.Path.Combine(FoundationUtils.Configuration.Folders.Temporary, exported.Result);
        }

        [Fact]
        public void AProjectExportedFromOneSystemIsReadBackInAnotherAsTheProjectToImport()
        {
            string from = NewSystem(), into = NewSystem();
            var file = ExportedProject(from);

            // Reads the package in the other system, the way the client previews an import.
            var data = (ResultObject<NodeItem>)server.Send(into, s => s.ExecuteCommand(new GetProjectImportData { Target = new Context(ServerFixture.ConnectionString, into).First<ProjectDomainRoot>(), ImportFile = file }));

            // The package holds one project, under the exporting system's identifier.
            var project = Assert.Single(data.Result.Children);
            Assert.Equal(new Context(ServerFixture.ConnectionString, from).All<Vjc.Project.VjcProject>().Single().Identifier, project.Identifier);
            // The project's first three nodes, in this order.
            Assert.Equal(new[] { "Pages", "Page Templates", "Cluster_1" }, project.Children.Select(c => c.Identifier).Take(3));
            // A system without that project reports no conflicts.
            Assert.Empty(data.Result.ProjectConflicts);
        }

        [Fact]
        public void AProjectExportedFromOneSystemIsImportedIntoAnotherWithItsContainersAndFiles()
        {
            string from = NewSystem(), into = NewSystem();
            var file = ExportedProject(from);
            var root = new Context(ServerFixture.ConnectionString, into).First<ProjectDomainRoot>();
            var data = (ResultObject<NodeItem>)server.Send(into, s => s.ExecuteCommand(new GetProjectImportData { Target = root, ImportFile = file }));

            // Imports using the tree read from the package, unchanged.
            var imported = server.Send(into, s => s.ExecuteCommand(new ImportProjects { Target = root, RootNodeItem = data.Result, ImportFile = file }));

            Assert.Null(imported.Fault);
            Context source = new Context(ServerFixture.ConnectionString, from), target = new Context(ServerFixture.ConnectionString, into);
            Assert.Equal(source.All<Vjc.Project.VjcProject>().Single().Identifier, target.All<Vjc.Project.VjcProject>().Single().Identifier);
            // The containers' identifiers match once sorted.
            Assert.Equal(source.All<Container>().Select(c => c.Identifier).OrderBy(i => i), target.All<Container>().Select(c => c.Identifier).OrderBy(i => i));
            // The project's generated files (names and sizes) as its system holds them.
            System.Func<string, string[]> files = system =>
            {
                string[] held = null;
                // The null comparison only gives Run's lambda a bool; the list is read from the
                // captured variable.
                ServiceHub.Instance.Run(system, new ContextInfo { System = system }, c => (held = c.DataProvider.All<Vjc.Project.VjcProject>().Single().Generated.FilesInfo.Select(f => f.Identifier + ":" + f.Size).OrderBy(f => f).ToArray()) == null);
                return held;
            };
            // The import brought the generated project file.
            Assert.Contains(files(into), f => f.StartsWith("PROJECT.CIT:"));
            // Every generated file matches in name and size.
            Assert.Equal(files(from), files(into));
        }

        /// <summary>A client whose callback answers the server's questions as given (as ApplicationTests' SendAnswering).</summary>
        private sealed class Answering : ICommandServiceCallback
        {
            /// <summary>
            /// Set by each test to answer the server's questions.
            /// </summary>
            public System.Func<FeedbackRequest, FeedbackReply> Answer;

            public FeedbackReply GetFeedback(FeedbackRequest request) => Answer(request);

            /// <summary>
            /// Notifications are ignored.
            /// </summary>
            public void Notify(System.Guid originClient, object notification)
            {
            }
        }

        [Fact]
        public void AProjectImportedAgainOverItselfAsksAboutItsPageTemplateAndARefusalKeepsTheStoredOne()
        {
            var system = NewSystem();
            // This time the export includes a page template named Plant Style.
            var file = ExportedProject(system, "Plant Style");
            var root = new Context(ServerFixture.ConnectionString, system).First<ProjectDomainRoot>();
            var data = (ResultObject<NodeItem>)server.Send(system, s => s.ExecuteCommand(new GetProjectImportData { Target = root, ImportFile = file }));
            Project.Source.Feedback.ImportConflictPageTemplateFeedbackRequest asked = null;

            // Captures the question and refuses it.
            var imported = ImportAnswering(system, root, data.Result, file, r => { asked = r; return new Project.Feedback.ImportConflictPageTemplateFeedbackReply { Confirmed = false }; });

            // A refused question still ends in an ImportResult rather than a failure.
            Assert.IsType<ImportResult>(imported);
            // The question lists exactly one conflict, the page template.
            var conflict = Assert.Single(asked.ImportConflictObjectInfo);
            Assert.Equal("Plant Style", conflict.Identifier);
            // Only the stored Plant Style remains, which shows the refusal did not replace or
            // duplicate it.
            Assert.Single(new Context(ServerFixture.ConnectionString, system).All<Vjc.Project.PageStyleSetting>().Where(p => p.PageStyleIdentifier == "Plant Style"));
        }

        /// <summary>Imports the package as a client whose callback answers the page template question as given.</summary>
        private Result ImportAnswering(string system, ProjectDomainRoot root, NodeItem tree, string file, System.Func<Project.Source.Feedback.ImportConflictPageTemplateFeedbackRequest, FeedbackReply> answer)
        {
            // The callback casts every request to the page template question, so any other
            // question would fail inside the callback.
            var factory = new System.ServiceModel.DuplexChannelFactory<ICommandService>(new System.ServiceModel.InstanceContext(new Answering { Answer = r => answer((Project.Source.Feedback.ImportConflictPageTemplateFeedbackRequest)r) }),
                FoundationUtils.WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(), new System.ServiceModel.EndpointAddress(Kernel.Handler.Addresses[typeof(ICommandService)]));
            // A session of its own: the channel's end ends the session it carries.
            var imported = server.Send(ServerFixture.Register(System.Guid.NewGuid()), factory.CreateChannel(), system, s => s.ExecuteCommand(new ImportProjects { Target = root, RootNodeItem = tree, ImportFile = file }));
            // Aborting the factory ends the channel and, with it, the session registered for it.
            factory.Abort();
            return imported;
        }

        [Fact]
        public void AProjectImportedIntoASystemThatHoldsItAsksAboutItsPageTemplateAndACreateAnswerAddsItUnderANewName()
        {
            string from = NewSystem(), into = NewSystem();
            var file = ExportedProject(from, "Plant Style");
            var root = new Context(ServerFixture.ConnectionString, into).First<ProjectDomainRoot>();
            // Builds the tree again on every call, because each import reads it afresh from the
            // package.
            System.Func<NodeItem> tree = () => ((ResultObject<NodeItem>)server.Send(into, s => s.ExecuteCommand(new GetProjectImportData { Target = root, ImportFile = file }))).Result;
            // The first import finds no conflict and must succeed.
            Assert.Null(server.Send(into, s => s.ExecuteCommand(new ImportProjects { Target = root, RootNodeItem = tree(), ImportFile = file })).Fault);
            Project.Source.Feedback.ImportConflictPageTemplateFeedbackRequest asked = null;

            var imported = ImportAnswering(into, root, tree(), file, r =>
            {
                asked = r;
                // Every conflicting template is marked Create and returned as importable.
                r.ImportConflictObjectInfo.ForEach(c => c.Action = "Create");
                return new Project.Feedback.ImportConflictPageTemplateFeedbackReply { Confirmed = true, ImportableObjectInfo = r.ImportConflictObjectInfo.ToList() };
            });

            Assert.Null(imported.Fault);
            Assert.Equal("Plant Style", Assert.Single(asked.ImportConflictObjectInfo).Identifier);
            var templates = new Context(ServerFixture.ConnectionString, into).All<Vjc.Project.PageStyleSetting>().Select(p => p.PageStyleIdentifier).Where(i => i.StartsWith("Plant"));
            // The template created alongside the stored one is named with the suffix _1.
            Assert.Equal(new[] { "Plant Style", "Plant Style_1" }, templates.OrderBy(i => i));
        }

        [Fact]
        public void AProjectImportedAgainOverItselfRunsThroughItsTablesAndComesBackWithoutMessages()
        {
            var system = NewSystem();
            var file = ExportedProject(system);
            var root = new Context(ServerFixture.ConnectionString, system).First<ProjectDomainRoot>();
            var data = (ResultObject<NodeItem>)server.Send(system, s => s.ExecuteCommand(new GetProjectImportData { Target = root, ImportFile = file }));

            // Imports the package over the very project it came from.
            var imported = server.Send(system, s => s.ExecuteCommand(new ImportProjects { Target = root, RootNodeItem = data.Result, ImportFile = file }));

            // The import merges the exported tables into the project's own (the blank project's local variable and time-stamped alarm tables among them).
            Assert.Null(imported.Fault);
            // The merge produces no validation messages.
            Assert.Empty(Assert.IsType<ImportResult>(imported).ValidationResults);
        }

        /// <summary>The template with the interface named included on its B side, its link optional, as the editor includes one before the template is saved (nothing when none is named).</summary>
        private Templatization.BaseTemplate Including(Templatization.BaseTemplate template, string @interface)
        {
            // A session for user tester as an engineering client, which the template editing runs
            // under.
            var info = new ContextInfo { System = Context.GlobalName, Session = new ClientSession(server.SessionId, new UserInfo { LoginId = "tester" }, ClientType.Engineering, "localhost", 0) };
            // With no interface named, the short-circuit skips Run altogether and the template
            // comes back unchanged.
            Assert.True(@interface == null || ServiceHub.Instance.Run(Context.GlobalName, info, c =>
            {
                // The template is opened by key in this context before being changed.
                var saved = (Templatization.Template)c.DataProvider.Open<Templatization.BaseTemplate>(template.Key);
                // The include of the named interface sits at (0, 200) on the B side.
                var port = saved.CreateInclude(c.DataProvider.First<Templatization.Interface>("Identifier = ?", @interface), null, new Templatization.Position(0, 200), Core.Enums.RoleType.B);
                // The include's rule is set to Optional.
                saved.UpdateRuleableAlways((Templatization.IRuleable)port, Core.Enums.RuleType.Optional);
                return true;
            }));
            return template;
        }

        /// <summary>
        /// A supervision executable in a system of its own, its station holding an I/O card that exposes the A side of a mapping interface and its project an
        /// instance whose data facet includes the B side (templates named after the name given, which the line's "Io" reads as); the CSV line given imported as the client sends it.
        /// </summary>
        private Result ImportMapping(string name, string line, out Context store, out long executableKey)
        {
            // The interface, the card and a supervision station's hardware template, as the template editor makes them, compiled.
            var session = new ClientSession(server.SessionId, new UserInfo { LoginId = "tester" }, ClientType.Engineering, "localhost", 0);
            ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName, Session = session }, c =>
            {
                Templatization.Root.GetOrCreateRoot();
                // The identifiers start with "$" followed by the name given; for "Io", the
                // interface is $IoMap and its display name IoMap.
                var map = (Templatization.Interface)Templatization.Root.CreateTemplate(null, typeof(Templatization.Interface).FullName, "$" + name + "Map", new System.Version(1, 0, 0), Templatization.StateType.Approved, "Create", name + "Map");
                // Turns the interface into a mapping interface.
                map.UpdateType(Core.Enums.InterfaceType.Mapping);
                var card = (Templatization.Template)Templatization.Root.CreateTemplate(null, typeof(Templatization.Facets.Generic).FullName, "$" + name + "Card", new System.Version(1, 0, 0), Templatization.StateType.Approved, "Create", name + "Card");
                // The card includes the interface on its A side.
                card.CreateInclude(map, null, new Templatization.Position(0, 0), Core.Enums.RoleType.A);
                var created = new List<Templatization.BaseTemplate> { map, card };
                // The class's other supervision station may have made its hardware template already: a second of the family would be asked about.
                if (!Templatization.Domain.GetTemplatesFromAttribute("Hardware Family", "Supervision").Any())
                {
                    var station = (Templatization.Template)Templatization.Root.CreateTemplate(null, typeof(Templatization.Facets.Generic).FullName, "$" + name + "Station", new System.Version(1, 0, 0), Templatization.StateType.Approved, "Create", "Supervision");
                    station.CreateAttribute("Hardware Family", "Supervision");
                    created.Add(station);
                }

                // Compiles every template created here in one event.
                c.ServiceHub.MessageBus.Publish(Templatization.Root.Instance, new Templatization.Events.TemplateCreatedEvent(created, Templatization.TemplateAction.Create) { Compile = true });
                return true;
            });
            // A system of its own (its station would be a second one in Sup).
            var system = NewSystem();
            // The out parameter is assigned here so the tests can query the new system afterwards.
            var db = store = new Context(ServerFixture.ConnectionString, system);
            server.Send(system, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateSupervision { Target = db.First<ProjectDomainRoot>() }));
            var project = store.All<Vjc.Project.VjcProject>().Single();
            // NewInstance saves the application and data facet templates. The facet includes the
            // map's B side through Including.
            NewInstance(name + "Pump", typeof(Vjc.Templatization.Data), "$" + name + "Map");
            long key = 0;
            // The instance the CSV line names is created in the new system at 1.0.0.
            Assert.True(ServiceHub.Instance.Run(system, new ContextInfo { System = system }, c => (key = c.DataProvider.First<ApplicationRoot>().CreateInstance(name + "Pump", "1.0.0").Key) > 0));
            // Dropped on the project with no container key, as Assign sends it.
            var moved = new MoveArgs { MovedItem = new List<MoveOperationItem> { new MoveOperationItem { MovedEntity = store.First<ApplicationInstance>("%ID = ?", key), LatestParent = project } } };
            Result assigned = null;
            ServiceHub.Instance.Run(system, null, c => (assigned = server.Send(system, s => s.ExecuteCommand(new Assign { Target = project, ProjectKey = project.Key, Arguments = moved }))) == null);
            Assert.True(assigned.IsSuccess, assigned.ReasonForFailure);
            // The client goes in the system's only cluster.
            server.Send(system, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateClient { Target = new Vjc.Project.VjcServices { TargetKey = db.All<Vjc.Project.Cluster>().Single().Key } }));
            server.Send(system, s => s.ExecuteCommand(new Executable.Commands.CreateExecutable { Target = db.All<Executable.ExecutableGroup>().Single(g => g.TargetProject.Key == project.Key) }));
            var executable = store.All<Vjc.Executable.VjcExecutable>().Single();
            // A station of the topology holding the I/O card, its supervision service mapped to the executable.
            Topology.StationNode station = null;
            ServiceHub.Instance.Run(system, new ContextInfo { System = system, Session = session }, c =>
            {
                station = (Topology.StationNode)Topology.DomainRoot.Instance.Create(folder => Topology.StationNode.Create());
                // The station holds a card made from the card template at 1.0.0.
                station.Create(s => Topology.NetworkInterfaceCard.Create(s, "$" + name + "Card", "1.0.0"));
                return true;
            });
            var handler = server.Send(system, s => s.ExecuteCommand(new Callenix.Topology.Commands.CreateSupervisionService { Target = db.All<Topology.ComputerHardware>().Single(h => h.RootEntity.Key == station.Key) }));
            // Maps the system's only client to the station as its engine.
            var mapped = server.Send(system, s => s.ExecuteCommand(new Executable.Commands.MapService { Target = executable, Engine = db.First<Topology.StationNode>("%ID = ?", station.Key), Service = db.All<Vjc.Project.Client>().Single() }));
            // Its hardware template leaves the family (the class's other station makes one of its own).
            ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName, Session = session }, c => c.DataProvider.All<Templatization.Template>().Where(t => t.Identifier == "$" + name + "Station").All(t => { t.DeleteAttribute(t.Attributes.Single()); return true; }));
            Assert.True(handler.IsSuccess && mapped.IsSuccess, handler.ReasonForFailure + mapped.ReasonForFailure);
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".csv");
            // The line's "Io" becomes the name given, e.g. with "Same", IoCard_1 becomes
            // SameCard_1 and $IoMap/A becomes $SameMap/A.
            System.IO.File.WriteAllText(file, MappingHeader + "\r\n" + line.Replace("Io", name) + "\r\n");
            executableKey = executable.Key;
            var args = new Executable.Commands.Arguments.ImportHardwareMappingArgs { CsvFilePath = file, ExecutableId = executable.Key.ToString() };
            // The reply comes back uninspected, so each test makes its own checks.
            return server.Send(system, s => s.ExecuteCommand(new Executable.Commands.ImportHardwareMappingCommand { Target = executable, ImportHardwareMappingArgs = args }));
        }

        [Fact]
        public void AHardwareMappingOfACardsMappingInterfaceToAnAssignedFacetsIsImportedAndCreated()
        {
            // The hardware side is the card instance IoCard_1 with interface A_1 of type $IoMap/A;
            // the application side is IoPump_1's facet with interface B_1 of type $IoMap/B.
            var result = ImportMapping("Io", "IoCard_1,$IoCard,A_1,$IoMap/A,IoPump_1,IoPump_1,IoPump,B_1,$IoMap/B", out var store, out var key);

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var mapping = Assert.Single(store.All<Executable.HardwareMapping>().Where(m => m.Parent.Key == key));
            // The device and its mapping interface path, read back from the stored mapping.
            Assert.Equal("IoCard_1.A_1", mapping.Device.Identifier + "." + mapping.MappingInterface.FullPath);
            // The assigned facet and its assignment interface, read back from the stored mapping.
            Assert.Equal("IoPump_1.B_1", mapping.ProjectFacet.Identifier + "." + mapping.AssignmentInterface.Identifier);
        }

        [Fact]
        public void AHardwareMappingOfTheFacetsSideOfTheCardsOwnInterfaceIsSkippedAsNotCompatible()
        {
            // The facet side names the A side as well, so both sides have the same type.
            var result = (Executable.Commands.ImportMappingResult)ImportMapping("Same", "IoCard_1,$IoCard,A_1,$IoMap/A,IoPump_1,IoPump_1,IoPump,B_1,$IoMap/A", out var store, out var key);

            Assert.False(result.IsSuccess);
            // The message is built from the replaced line: SameCard_1 and A_1 joined by an
            // underscore, then SamePump_1.
            Assert.Equal(new[] { "Mapping with SameCard_1_A_1:SamePump_1 is skipped because HW Mapping Types are not compatible." }, result.InvalidMappings);
            // The skipped mapping left nothing stored.
            Assert.Empty(store.All<Executable.HardwareMapping>().Where(m => m.Parent.Key == key));
        }

        [Fact]
        public void AHardwareMappingIsWrittenWithTheTemplateOfItsDeviceThatItsReadFindsTheDeviceBy()
        {
            Assert.True(ImportMapping("Written", "IoCard_1,$IoCard,A_1,$IoMap/A,IoPump_1,IoPump_1,IoPump,B_1,$IoMap/B", out var store, out var key).IsSuccess);
            // The mapping is written as XML into memory.
            var stream = new System.IO.MemoryStream();

            using (var writer = new Data.Externalization.XmlSerializer(null, stream))
            {
                writer.Serialize(store.All<Executable.HardwareMapping>().Single(m => m.Parent.Key == key));
            }

            // Rewound so the XML can be loaded from its start.
            stream.Position = 0;
            // The written XML carries the card template's identifier, the one the read looks the
            // device up by.
            Assert.Equal("$WrittenCard", (string)System.Xml.Linq.XDocument.Load(stream).Descendants("DeviceTemplateIdentifier").Single());
        }

        [Fact]
        public void AGenerateAndBuildWhoseClientCancelsWhenAskedAboutCompileErrorsComesBackWithOnlyItsBuildAborted()
        {
            var executable = MappedExecutableWithoutIoDevice();
            // The project's compile errors, as a compile leaves them: the command asks the client whether to build.
            ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup }, c => c.DataProvider.Open<Executable.Executable>(executable.Key).Parent.TargetProject.CompileErrors = true);
            // A session of its own, which the callback's cancellation names.
            var session = ServerFixture.Register(System.Guid.NewGuid());
            var invocation = System.Guid.NewGuid();
            var hosting = new System.ServiceModel.ChannelFactory<CommunicationContracts.ServiceContract.IHostingService>(FoundationUtils.WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(), new System.ServiceModel.EndpointAddress(Kernel.Handler.Addresses[typeof(CommunicationContracts.ServiceContract.IHostingService)]));
            // The user aborts the operation while the question is open, and the answer goes back all the same.
            var factory = new System.ServiceModel.DuplexChannelFactory<ICommandService>(new System.ServiceModel.InstanceContext(new Answering { Answer = r => { hosting.CreateChannel().CancelInvocation(session, invocation); return new Project.Feedback.GenerateFeedbackReply { Result = r is Project.Feedback.GenerateFeedback }; } }),
                FoundationUtils.WcfBindingHelper.CreateTcpIpBindingWithNoSecurityMaxTimeout(), new System.ServiceModel.EndpointAddress(Kernel.Handler.Addresses[typeof(ICommandService)]));

            var result = server.Send(session, factory.CreateChannel(), Sup, s =>
            {
                // Ties the command to the invocation the callback cancels.
                System.ServiceModel.OperationContext.Current.OutgoingMessageHeaders.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader("InvocationID", "urn:pe", invocation));
                return s.ExecuteCommand(new Executable.Commands.GenerateAndBuild { Target = executable, ExecutableKey = executable.Key });
            });
            // Both channels are closed without a graceful close once the reply is in.
            factory.Abort();
            hosting.Abort();

            // The build's first record of an action ends it, and the executable is marked in error.
            Assert.IsType<Executable.GenerateAndBuildAbortFault>(result.Fault);
            var aborted = Store.First<Vjc.Executable.VjcExecutable>("%ID = ?", executable.Key);
            // The generation completes and only the build is aborted, leaving the executable in
            // error and not built.
            Assert.Equal(new object[] { "Generation is completed but only the build is aborted!", Core.Enums.ValidityStatusType.Error, Executable.BuiltState.NotBuilt }, new object[] { result.ReasonForFailure, aborted.ValidityStatus, aborted.BuiltState });
        }

        [Fact]
        public void APageSavedWhileItsProjectIsAlsoGeneratedKeepsTheObjectsDrawnInTheToolInAPendingContainerThatAnUpdateMergesIntoThePage()
        {
            var page = NewPage();
            var project = page.ParentProject;
            // The page is generated before its refinement starts.
            server.Send(Sup, s => s.ExecuteCommand(new GenerateContainer { Target = page, ProjectKey = project.Key, ContainerKey = page.Key }));
            using (new SupervisionMachine())
            {
                var started = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.StartPageRefinement { ProjectKey = project.Key, ContainerKey = page.Key }));
                Assert.True(started.IsSuccess, started.ReasonForFailure);
                // The engineer draws an object on the page open in the tool.
                new Vjc.Tools.Page(new Vjc.Tools.VjcProject(System.IO.Path.GetTempPath(), Vjc.Tools.ProjectState.Workspace), page.Identifier).PasteGenie("lib/pumps/pump", new System.Windows.Point(10, 20));

                // The AdditionalInfo value "Save" accompanies the page save.
                var saved = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.SavePageRefinement { ProjectKey = project.Key, ContainerKey = page.Key, AdditionalInfo = "Save" }));

                // The project has two edit sessions (the generation's and the refinement's): the page's saved file waits in a pending container.
                Assert.True(saved.IsSuccess, saved.ReasonForFailure);
                string drawn = null;
                // The pending container's files map file names to paths; the page's .ctg file is
                // read through that path.
                ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup }, c => (drawn = System.IO.File.ReadAllText(c.DataProvider.Open<Vjc.Project.VjcProject>(project.Key).PagePendingContainers.Single(p => p.PageKey == page.Key).GetPendingConatinerFiles()[page.Identifier + ".ctg"])) == null);
                // The drawn object's genie appears in the saved page file.
                Assert.Contains("pumps|pump", drawn);

                // The update merges the pending files into the page.
                var updated = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.UpdatePageRefinement { ProjectKey = project.Key, ContainerKey = page.Key }));

                // The pending container's files are merged into the page and the container removed.
                Assert.Null(updated.Fault);
                // No pending container remains after the update.
                Assert.Empty(Store.First<Vjc.Project.VjcProject>("%ID = ?", project.Key).PagePendingContainers);
                // The merged page file is read from the project's generated content.
                ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup }, c => (drawn = System.IO.File.ReadAllText(c.DataProvider.Open<Vjc.Project.VjcProject>(project.Key).Generated.GetFile(page.Identifier + ".ctg").FullName)) == null);
                Assert.Contains("pumps|pump", drawn);
            }
        }

        /// <summary>
        /// An instance in Sup including, always, a genie template given the genie of a new include project (its catalog, a blank project),
        /// made as SupervisionTests' IncludeProject, SetGenie and InstanceIncluding make them; its genie facet.
        /// </summary>
        private InstanceFacet GenieFacet(string name)
        {
            Repository.Content content = null;
            ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, c =>
            {
                // Global project content placed under the template hierarchy for its type.
                content = Repository.DomainRoot.CreateGlobalContent<Vjc.Repository.GlobalProjectContent>(name, "1.0", Repository.DomainRoot.GetBaseHierarchy("Templatization", typeof(Vjc.Repository.GlobalProjectContent)));
                // A catalog with library lib, genie motor and its EQUIP property, which
                // SetGenieElement below refers to.
                content.AddFile("catalog.xml", new System.IO.MemoryStream(System.Text.Encoding.UTF8.GetBytes("<Catalog><Library Identifier='lib'><Genie Identifier='motor'><Property Identifier='EQUIP'/></Genie></Library></Catalog>")));
                // The include project's blank project file, taken from the test output tree.
                content.AddFile("project.ctz", System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/SupervisionTool/Resources/Blank.ctz"));
                return Templatization.Root.GetOrCreateRoot() != null;
            });
            var genie = NewTemplate(typeof(Vjc.Templatization.Genie));
            // Points the genie template at lib/motor, with EQUIP as its equipment parameter.
            Assert.True(server.Send(Context.GlobalName, s => s.ExecuteCommand(new Vjc.Templatization.Commands.SetGenieElement { Aggregate = genie, Content = content, Library = "lib", Genie = "motor", EquipmentParameter = "EQUIP" })).IsSuccess);
            var application = NewTemplate(typeof(Templatization.Composites.Application));
            // The genie template is saved under the name plus "Genie" before it is included.
            var included = ((ResultObject<Templatization.Element>)server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateInclude { Aggregate = application, BaseTemplate = Save(genie, name + "Genie"), Position = new Templatization.Position(100, 100) }))).Result;
            var store = new Context(ServerFixture.ConnectionString, Context.GlobalName);
            var include = store.First<Templatization.Include>("%ID = ?", included.Key);
            // Binds the application's $InstanceID to the included genie's $InstanceID.
            server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.CreateBinding { Aggregate = application, Source = store.First<Templatization.Template>("%ID = ?", application.Key).Elements.OfType<Templatization.Parameter>().First(p => p.Identifier == "$InstanceID"), Destination = Templatization.Helper.Collect<Templatization.ExposedParameter>(include.Members).First(p => p.Identifier == "$InstanceID") }));
            // The genie is included always, so every instance has the genie facet.
            server.Send(Context.GlobalName, s => s.ExecuteCommand(new Templatization.Commands.UpdateRuleableProperty { Aggregate = application, Ruleable = include, Property = "Always", Value = Core.Enums.RuleType.Always }));
            Save(application, name);
            long key = 0;
            Assert.True(ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup }, c => (key = c.DataProvider.First<ApplicationRoot>().CreateInstance(name, "1.0.0").Key) > 0));
            // The instance's only facet, which is the genie facet.
            return Store.First<ApplicationInstance>("%ID = ?", key).Facets.Single();
        }

        [Fact]
        public void AGenieOfAnIncludeProjectPastedOnAPageUnderRefinementIsPlacedThereTaggedWithItsInstance()
        {
            var page = NewPage();
            var genie = GenieFacet("PastedPump");
            // The graphics program the genie's template left running shut first (as SupervisionTests' Machine).
            Vjc.Tools.VjcSession.Installed.ShutdownSession();
            using (var machine = new SupervisionMachine())
            {
                var started = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.StartPageRefinement { ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));
                Assert.True(started.IsSuccess, started.ReasonForFailure);

                // Pastes the genie facet onto the page under refinement at (40, 60).
                var pasted = server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.PasteGenie { Target = page, Genie = genie, Location = new System.Windows.Point(40, 60) }));

                Assert.True(pasted.IsSuccess, pasted.ReasonForFailure);
                // The page read back in the tool as its save reads it (CollectGenies): its genies, through the graphics builder.
                Vjc.Connector.VmCommands.CollectGenieResult read = null;
                // The slot runs the genie collection on the project's generated content for this
                // page.
                ServiceHub.Instance.Run(Sup, new ContextInfo { System = Sup }, c => (read = (Vjc.Connector.VmCommands.CollectGenieResult)machine.Slot.Execute(new Vjc.Connector.VmCommands.CollectGenies { Content = c.DataProvider.Open<Vjc.Project.VjcProject>(page.ParentProject.Key).Generated, Identifier = page.Identifier })) != null);
                // The page holds exactly one genie.
                var placed = Assert.Single(read.Facets);
                // Its key and its values, joined, show the instance, the genie template and one
                // value.
                Assert.Equal("PastedPump_1 (PastedPumpGenie) 1", placed.Key + " " + string.Join(",", placed.Value));
                // Closes the refinement before the machine is disposed; the reply is not checked.
                server.Send(Sup, s => s.ExecuteCommand(new Vjc.Project.Commands.ClosePageRefinement { ProjectKey = page.ParentProject.Key, ContainerKey = page.Key }));
            }
        }
    }
}
