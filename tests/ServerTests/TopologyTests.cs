/*
 * Lays out topology through the fixture's command service in a fresh system that each test
 * instance creates in its constructor and drops in Dispose. Client feedback is answered through
 * ApplicationTests.SendAnswering, and results are read back through Store(), which points
 * Context.Current at a new Context on the system. Helpers build each prerequisite.
 * EthernetTemplates compiles the NIC and network templates that station and device creation draw
 * on. Stations makes bare station nodes, SupervisionExecutable an unbuilt project executable, and
 * SecuredStation a station with a controller runtime service. Engine-side effects are read from
 * station and engine records looked up by IP address, and xUnit creates a new instance, so a new
 * system, for each test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Commands;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// A system's topology (part 031), laid out over the command service as a client does.
    /// </summary>
    public sealed class TopologyTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// Shared fixture; every command here is sent under this instance's system name.
        /// </summary>
        private readonly ServerFixture server;
        /// <summary>
        /// "TopologyTest" plus the first 8 hex digits of a new Guid, so each test's database has
        /// its own name.
        /// </summary>
        private readonly string system = "TopologyTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        /// <summary>
        /// The system's topology root, captured in the constructor and used as the target of
        /// top-level creations.
        /// </summary>
        private readonly DomainRoot root;

        public TopologyTests(ServerFixture server)
        {
            this.server = server;

            // The root a new system gets: DomainRoot answers the system's NewSystemCreated message.
            DomainRoot created = null;
            // Runs with no context info and calls the root creation with nulls, as on the system's
            // creation message; the root is captured because the callback only returns a bool.
            PlatformServiceHub.Instance.Run(system, null, context =>
            {
                DomainRoot.CreateRootOnSystemCreation(null, null);
                created = DomainRoot.Instance;
                return true;
            });
            root = created;
        }

        public void Dispose()
        {
            // Context.Current is cleared before the drop, so nothing stays pointed at the deleted
            // database; the delete is issued from the global context.
            Context.Current = null;
            new Context(ServerFixture.ConnectionString, Context.GlobalName).DeleteDatabase(system);
        }

        private Context Store()
        {
            // Every call opens a new Context and makes it current, so each read sees what the
            // commands committed.
            return Context.Current = new Context(ServerFixture.ConnectionString, system);
        }

        private TopologyFolder CreateFolder(TopologyFolder parent)
        {
            // The failure reason is passed as the assert message; the NodeEntity result is cast to
            // TopologyFolder.
            var result = server.Send(system, s => s.ExecuteCommand(new CreateFolder { Target = parent }));
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            return (TopologyFolder)((ResultObject<NodeEntity>)result).Result;
        }

        private ContextInfo Info()
        {
            // Runs as this fixture's engineering session on the test's system, for work done
            // in-process rather than through the command service.
            return new ContextInfo { System = system, Session = new ClientSession(server.SessionId, null, ClientType.Engineering, "localhost", 0) };
        }

        /// <summary>
        /// Station nodes as CreateStationNode lays them out before their first card.
        /// </summary>
        private StationNode[] Stations(int count)
        {
            // Run's result is asserted true, so a failure inside the loop fails the test here.
            var stations = new StationNode[count];
            Assert.True(ServiceHub.Instance.Run(system, Info(), context =>
            {
                for (int i = 0; i < count; i++)
                {
                    // Created on the domain root in-process rather than through CreateStationNode.
                    stations[i] = (StationNode)DomainRoot.Instance.Create(folder => StationNode.Create());
                }
                return true;
            }));
            return stations;
        }

        /// <summary>
        /// A NIC and an Ethernet network template as the template editor makes them: the Ethernet
        /// device's interface as their port (the network on its other side) and an IPAddress parameter, compiled.
        /// </summary>
        private void EthernetTemplates()
        {
            Assert.True(ServiceHub.Instance.Run(system, Info(), context =>
            {
                // Ensures the template root exists; if a NIC template is already there, returns
                // early, so a second call in the same system creates no duplicates.
                Templatization.Root.GetOrCreateRoot();
                if (Templatization.Domain.GetTemplatesFromAttribute("Hardware Family", "NIC").Any())
                {
                    return true;
                }

                // The shared Ethernet interface, typed TcpIpModbus, which every template below
                // includes as its port.
                var ethernet = (Interface)Templatization.Root.CreateTemplate(null, typeof(Interface).FullName, "$EthernetDevice", new Version(1, 0, 0), StateType.Approved, "Create", "Ethernet");
                ethernet.UpdateType(InterfaceType.TcpIpModbus);
                var templates = new List<BaseTemplate> { ethernet };
                // Each "attribute:value" pair is split at ':'; "Hardware Family:Ethernet IP
                // Device" becomes the template $EthernetIPDevice with that attribute and value.
                foreach (var attribute in new[] { "Hardware Family:NIC", "Network Type:Ethernet", "Hardware Family:Ethernet IP Device", "Hardware Family:Modbus TCP Device", "Hardware Family:OFS" }.Select(a => a.Split(':')))
                {
                    var template = (Template)Templatization.Root.CreateTemplate(null, typeof(Templatization.Facets.Generic).FullName, "$" + attribute[1].Replace(" ", ""), new Version(1, 0, 0), StateType.Approved, "Create", attribute[1]);
                    template.CreateAttribute(attribute[0], attribute[1]);
                    // The network template takes the interface in role B and every device or card
                    // template in role A.
                    template.CreateInclude(ethernet, null, new Position(0, 0), attribute[0] == "Network Type" ? RoleType.B : RoleType.A);
                    template.CreateParameter(new Position(0, 60), null, CanonicalType.String, "IPAddress", null, "Parameter", false, true);
                    templates.Add(template);
                }

                // One TemplateCreatedEvent with Compile set compiles all six templates together,
                // so creation commands can use them.
                context.ServiceHub.MessageBus.Publish(Templatization.Root.Instance, new Templatization.Events.TemplateCreatedEvent(templates, TemplateAction.Create) { Compile = true });
                return true;
            }));
        }

        private T Create<T>(FoundationEssentials.Commands.StaticTargetCommand command)
        {
            // Asserts success and the exact ResultObject<T> type before casting, so a wrong result
            // type fails with a clear assert instead of a cast error.
            var result = server.Send(system, s => s.ExecuteCommand(command));
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.IsType<ResultObject<T>>(result);
            return ((ResultObject<T>)result).Result;
        }

        /// <summary>
        /// The station's card gets an Ethernet socket whose address starts at 127.0.0.1.
        /// </summary>
        [Fact]
        public void AStationNodeIsCreatedWithACardWhoseEthernetSocketTakesLoopback()
        {
            EthernetTemplates();

            var station = Create<NodeEntity>(new CreateStationNode { Target = root });

            // The first station in the system is numbered 1.
            Assert.Equal("StationNode_1", Store().Open<StationNode>(station.Key).Identifier);
            Assert.Equal("127.0.0.1", Store().All<EthernetSocket>().Single().Address);
        }

        [Fact]
        public void ASecondCardOfAStationTakesTheNextNumber()
        {
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });

            // CreateNic carries no data contract: the command service runs it as a client's trigger would.
            var result = BackupTests.Run(server, new CreateNic { Target = Store().Open<StationNode>(station.Key) }, system);

            // The card made with the station is NIC_1, so the added one is NIC_2.
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal(new[] { "NIC_1", "NIC_2" }, Store().All<NetworkInterfaceCard>().Select(n => n.Identifier).OrderBy(i => i));
        }

        [Fact]
        public void AStationsCardIsNotOfferedAPhysicalConnectionWhileNoNetworkExists()
        {
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });

            // With no network in the system the command is refused, and no connection point is
            // made.
            var result = server.Send(system, s => s.ExecuteCommand(new CreatePhysicalConnection { Target = station }));

            Assert.False(result.IsSuccess);
            Assert.StartsWith("Physical connection is not possible because of one of the following reasons:", result.ReasonForFailure);
            Assert.Empty(Store().All<LogicalConnectionPoint>());
        }

        [Fact]
        public void EthernetIpAndModbusTcpDevicesAreCreatedEachWithItsEthernetSocket()
        {
            EthernetTemplates();

            // Each device kind is numbered on its own, so both devices end in _1.
            var devices = new[] { Create<NodeEntity>(new CreateEthernetIpDevice { Target = root }), Create<NodeEntity>(new CreateModbusTcpDevice { Target = root }) };

            Assert.Equal(new[] { "EthernetIPDevice_1", "ModbusTCPDevice_1" }, devices.Select(d => Store().Open<DeviceIoRootEntity>(d.Key).Identifier));
            // One socket per device, and none shared.
            Assert.Equal(2, Store().All<EthernetSocket>().Count());
        }

        [Fact]
        public void ADevicesDescriptionHoldingACommaIsReadBackWholeFromTheDeviceListItIsExportedTo()
        {
            EthernetTemplates();
            var device = Create<NodeEntity>(new CreateModbusTcpDevice { Target = root });
            // Set directly in the domain, so the comma reaches the export unchanged.
            Assert.True(ServiceHub.Instance.Run(system, Info(), context => { context.DataProvider.Open<ModbusRootEntity>(device.Key).Description = "Pump, north"; return true; }));

            // The export's feedback is answered with its reply, and the CSV text comes back nested
            // as a ResultObject<string> inside a ResultObject<Result>.
            var export = ApplicationTests.SendAnswering(server, system, request => new Topology.Source.Commands.Feedbacks.ExportTopologyCsvFeedbackReply(),
                s => s.ExecuteCommand(new Topology.Commands.ExportImport.ExportDevices()));

            Assert.True(export.IsSuccess, export.ReasonForFailure);
            // The text is parsed back into a catalog that holds exactly one Equipment element.
            var read = Cataloger.GetCatalog(((ResultObject<string>)((ResultObject<Result>)export).Result).Result).Single().Descendants(Cataloger.Equipment).Single();
            // The identifier and the whole description, comma included, survive the round trip.
            Assert.Equal(new[] { "ModbusTCPDevice_1", "Pump, north" }, new[] { (string)read.Element(Cataloger.Identifier), (string)read.Element(Cataloger.Description) });
        }

        [Fact]
        public void APhysicalConnectionTheClientDoesNotConfirmConnectsNothing()
        {
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });
            Create<NodeEntity>(new CreateEthernetNetwork { Target = root });
            // Captures the feedback the server sends, so its selection items can be checked after
            // the call.
            NetworkSelectionFeedback asked = null;

            var result = ApplicationTests.SendAnswering(server, system, request => { asked = (NetworkSelectionFeedback)request; return new NetworkSelectionReply { Confirmed = false }; },
                s => s.ExecuteCommand(new CreatePhysicalConnection { Target = Store().Open<StationNode>(station.Key) }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal("NIC_1: 127.0.0.1 EthernetNetwork_1", string.Join(";", asked.SelectionItems.Select(i => i.Device + ": " + string.Join(",", i.IpAddresses) + " " + string.Join(",", i.EligibleNetworks))));
            // Declining is still a success, but it connects nothing.
            Assert.Empty(Store().All<LogicalConnectionPoint>());
        }

        /// <summary>Connects the target's devices to the network the client chooses for each, as the client confirms it.</summary>
        private Result Connect(NodeEntity target, string network)
        {
            // Every offered item is given the same network, and the reply confirms with those
            // items.
            return ApplicationTests.SendAnswering(server, system, request =>
            {
                var items = ((NetworkSelectionFeedback)request).SelectionItems;
                foreach (var item in items)
                {
                    item.SelectedNetwork = network;
                }
                return new NetworkSelectionReply { Confirmed = true, SelectedItems = items };
            }, s => s.ExecuteCommand(new CreatePhysicalConnection { Target = target }));
        }

        [Fact]
        public void AStationsCardIsConnectedToTheEthernetNetworkTheClientChooses()
        {
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });
            Create<NodeEntity>(new CreateEthernetNetwork { Target = root });

            var result = Connect(Store().Open<StationNode>(station.Key), "EthernetNetwork_1");

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var point = Store().All<LogicalConnectionPoint>().Single();
            Assert.Equal("EthernetNetwork_1", point.Network.Identifier);
            Assert.Equal("127.0.0.1", point.CommunicationSocket.Address);
        }

        [Fact]
        public void ACardConnectedToAnotherNetworkLeavesTheFirst()
        {
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });
            Create<NodeEntity>(new CreateEthernetNetwork { Target = root });
            Create<NodeEntity>(new CreateEthernetNetwork { Target = root });
            // The first connection is to network 1; the second, below, moves the card to network
            // 2.
            Assert.True(Connect(Store().Open<StationNode>(station.Key), "EthernetNetwork_1").IsSuccess);

            var result = Connect(Store().Open<StationNode>(station.Key), "EthernetNetwork_2");

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal("EthernetNetwork_2", Store().All<LogicalConnectionPoint>().Single().Network.Identifier);
            // The connection point moved: network 1 is left with no connection points.
            Assert.Empty(Store().First<LogicalEthernetNetwork>("Identifier = ?", "EthernetNetwork_1").ConnectionPoints);
        }

        [Fact]
        public void ADeviceWhoseAddressIsInUseOnTheNetworkIsNotConnectedToIt()
        {
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });
            var device = Create<NodeEntity>(new CreateEthernetIpDevice { Target = root });
            Create<NodeEntity>(new CreateEthernetNetwork { Target = root });
            Assert.True(Connect(Store().Open<StationNode>(station.Key), "EthernetNetwork_1").IsSuccess);
            // The card's address, then the device's (not yet connected), set as the client sets their IPAddress parameter.
            foreach (var card in Store().All<EthernetSocket>().OrderBy(socket => socket.Key).Select(socket => socket.Parent).ToList())
            {
                var set = server.Send(system, s => s.ExecuteCommand(new Update { Target = card, Arguments = new Topology.Commands.Arguments.UpdateParameterArgs { Expression = "Expression", ParameterName = "IPAddress", NewValue = "192.0.2.1" } }));
                Assert.True(set.IsSuccess, set.ReasonForFailure);
            }

            // The device's address is already held by the card on that network, so its connection
            // is refused.
            var result = Connect(Store().Open<DeviceIoRootEntity>(device.Key), "EthernetNetwork_1");

            Assert.False(result.IsSuccess);
            Assert.Equal("'192.0.2.1' is already used on Ethernet network 'EthernetNetwork_1'", result.ReasonForFailure);
            // Only the card's existing connection point remains.
            Assert.Single(Store().All<LogicalConnectionPoint>());
        }

        [Fact]
        public void AnOfsServiceIsCreatedOnAStationsHardwareOnceOnly()
        {
            EthernetTemplates();
            Create<NodeEntity>(new CreateStationNode { Target = root });
            // Creating a station makes exactly one ComputerHardware, where the service goes.
            var hardware = Store().All<ComputerHardware>().Single();

            var service = Create<ServiceHandler>(new CreateOfsService { Target = hardware });
            // A second request on the same hardware, freshly opened, is refused.
            var again = server.Send(system, s => s.ExecuteCommand(new CreateOfsService { Target = Store().All<ComputerHardware>().Single() }));

            Assert.Equal(service.Key, Store().All<OfsService>().Single().Key);
            Assert.False(again.IsSuccess);
        }

        [Fact]
        public void AStationNodeIsRenamedAndRefusesTheNameOfAnotherStation()
        {
            var stations = Stations(2);
            // Renames the second station; its first name isn't StationNode_1.
            Func<string, Result> rename = name => server.Send(system, s => s.ExecuteCommand(new Update { Target = stations[1], Arguments = new UpdateArgs { Expression = "Identifier", NewValue = name } }));

            // Taking the first station's name is refused; a new name is accepted.
            Assert.False(rename("StationNode_1").IsSuccess);
            Assert.True(rename("Boiler").IsSuccess);
            Assert.Equal(new[] { "Boiler", "StationNode_1" }, Store().All<StationNode>().Select(s => s.Identifier).OrderBy(i => i));
        }

        [Fact]
        public void AStationsControllerSyncStatusIsStoredWhenSet()
        {
            var station = Stations(1)[0];

            // Set in-process with null extra arguments, then read back through a fresh Store.
            Assert.True(ServiceHub.Instance.Run(system, Info(), context => { context.DataProvider.Open<StationNode>(station.Key).SetControllerSyncStatus(ControllerSync.NotSync, null, null); return true; }));

            Assert.Equal(ControllerSync.NotSync, Store().Open<StationNode>(station.Key).ControllerSync);
        }

        [Fact]
        public void AStationIsRedeployedThroughTheSupervisionSystemsAgentAndStarted()
        {
            var station = Stations(1)[0];
            var redeploy = new Deploy { IsReDeploy = true, ConnectionIpAddress = "127.0.0.1", StartEngineAfterDeployment = true, DeploymentContext = new Topology.Transient.DeploymentContext { Engine = station, DeploymentService = new Callenix.Topology.CallenixDeploymentAgent() } };

            var result = server.Send(system, s => s.ExecuteCommand(redeploy));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The station record at that address is running after the command.
            Assert.True(CallenixStation.Station.At("127.0.0.1").Running);
        }

        /// <summary>The executable of a new supervision project, created as the client creates them; not built.</summary>
        private Vjc.Executable.VjcExecutable SupervisionExecutable()
        {
            // The project and executable roots are created as a new system would get them, before
            // commands that target them.
            ServiceHub.Instance.Run(system, Info(), c => { Project.ProjectDomainRoot.CreateRootOnSystemCreation(null, null); Executable.DomainRoot.CreateRootOnSystemCreation(null, null); return true; });
            // The supervision project goes under the project root, and its executable into the
            // single executable group.
            Assert.True(server.Send(system, s => s.ExecuteCommand(new Vjc.Project.Commands.CreateSupervision { Target = Store().First<Project.ProjectDomainRoot>() })).IsSuccess);
            Assert.True(server.Send(system, s => s.ExecuteCommand(new Executable.Commands.CreateExecutable { Target = Store().All<Executable.ExecutableGroup>().Single() })).IsSuccess);
            return Store().All<Vjc.Executable.VjcExecutable>().Single();
        }

        [Fact]
        public void ChangesOfAnExecutableAreDeployedToAStationThroughTheSupervisionSystemsAgent()
        {
            var station = Stations(1)[0];
            var executable = SupervisionExecutable();
            var context = new Topology.Transient.DeploymentContext { Engine = station, Deployable = executable, DeploymentService = new Callenix.Topology.CallenixDeploymentAgent() };

            // The changes go to the address given in EngineInformation, and are read back under
            // that address.
            var result = server.Send(system, s => s.ExecuteCommand(new DeployChanges { DeploymentContext = context, EngineInformation = new Topology.Transient.EngineInformation { ConnectionIpAddress = "127.0.0.2" } }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal(new[] { executable.Identifier }, CallenixStation.Station.At("127.0.0.2").Changes);
        }

        [Fact]
        public void AnExecutableIsDeployedToAStationThroughTheSupervisionSystemsAgent()
        {
            var station = Stations(1)[0];
            var executable = SupervisionExecutable();
            var context = new Topology.Transient.DeploymentContext { Engine = station, Deployable = executable, DeploymentService = new Callenix.Topology.CallenixDeploymentAgent() };

            var result = server.Send(system, s => s.ExecuteCommand(new Deploy { DeploymentContext = context, ConnectionIpAddress = "127.0.0.3", StartEngineAfterDeployment = true }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal(new[] { executable.Identifier }, CallenixStation.Station.At("127.0.0.3").Deployed);
        }

        [Fact]
        public void AStationIsOfferedNoDeploymentNorChangesWhileItsSystemsExecutableIsNotBuilt()
        {
            var station = Stations(1)[0];
            SupervisionExecutable();
            var service = typeof(Callenix.Topology.SupervisionService).FullName;

            // InitializeCommand returns the groups filled in for this station and service; with
            // the executable unbuilt, both are disabled.
            var group = (DeploymentGroup)server.Send(system, s => s.InitializeCommand(new DeploymentGroup { Target = station, ServiceType = service }));
            var changes = (DeployChangesGroup)server.Send(system, s => s.InitializeCommand(new DeployChangesGroup { Target = station, ServiceType = service }));

            Assert.False(group.IsEnabled);
            Assert.Null(group.DeploymentOption);
            Assert.False(changes.IsEnabled);
        }

        [Fact]
        public void AStationNodeIsExportedWithTheCatalogOfTheExport()
        {
            Stations(1);
            System.Xml.Linq.XElement catalog = null;
            // The catalog as the GetCatalog query answers it (its XElement reply waits on attach).
            ServiceHub.Instance.Run(system, Info(), context => { catalog = DomainRoot.GetCatalog(null); return true; });
            // The export's result is a file name relative to the temp folder.
            var export = server.Send(system, s => s.ExecuteCommand(new Topology.Commands.ExportImport.Export { Catalog = catalog }));
            Assert.True(export.IsSuccess, export.ReasonForFailure);

            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), ((ResultObject<string>)export).Result);
            // Formatter opens the exported file; its Catalog.xml entry names the station.
            using (var formatter = new Data.Externalization.Formatter(file))
            {
                Assert.Contains("StationNode_1", System.Xml.Linq.XDocument.Load(formatter.OpenStream("Catalog.xml")).ToString());
            }
        }

        /// <summary>
        /// Exports the topology and imports the file into a system as the client does: the system marks
        /// the catalog's conflicts, the user's choice (Conflict) is written back into the file.
        /// </summary>
        private Result ExportAndImport(string into, Func<string, string> choice)
        {
            System.Xml.Linq.XElement catalog = null;
            ServiceHub.Instance.Run(system, Info(), context => { catalog = DomainRoot.GetCatalog(null); return true; });
            // Exports this test's system, and the file is then read back as a catalog.
            var export = (ResultObject<string>)server.Send(system, s => s.ExecuteCommand(new Topology.Commands.ExportImport.Export { Catalog = catalog }));
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), export.Result);
            using (var formatter = new Data.Externalization.Formatter(file))
            {
                catalog = System.Xml.Linq.XDocument.Load(formatter.OpenStream("Catalog.xml")).Root;
            }

            // The target system compares the catalog with its content and returns it with Conflict
            // attributes on Equipment.
            catalog = ((ResultObject<System.Xml.Linq.XElement>)server.Send(into, s => s.ExecuteCommand(new Topology.Commands.ExportImport.ImportSynchronize { Catalog = catalog }))).Result;
            foreach (var equipment in catalog.Descendants("Equipment"))
            {
                // Each Conflict value is replaced with the caller's choice; a missing attribute
                // gives null, and setting null removes the attribute.
                equipment.SetAttributeValue("Conflict", choice((string)equipment.Attribute("Conflict")));
            }

            using (var zip = Ionic.Zip.ZipFile.Read(file))
            {
                // The edited catalog replaces the Catalog.xml entry, and Save writes the archive
                // back to the same file.
                zip.UpdateEntry("Catalog.xml", catalog.ToString());
                zip.Save();
            }

            // The import reads the rewritten file, so the user's choices apply.
            return server.Send(into, s => s.ExecuteCommand(new Topology.Commands.ExportImport.Import { ImportFile = file }));
        }

        [Fact]
        public void AStationNodeExportedFromOneSystemIsStoredByTheImportIntoAnother()
        {
            Stations(1);
            // A second system, given its root like the first; its database is dropped in finally.
            var other = system + "Import";
            PlatformServiceHub.Instance.Run(other, null, context => { DomainRoot.CreateRootOnSystemCreation(null, null); return true; });
            try
            {
                // Conflicts are kept as the target marked them.
                var result = ExportAndImport(other, conflict => conflict);

                Assert.True(result.IsSuccess, result.ReasonForFailure);
                // Made current to read the other system's store.
                var store = Context.Current = new Context(ServerFixture.ConnectionString, other);
                Assert.Equal("StationNode_1", store.All<StationNode>().Single().Identifier);
            }
            finally
            {
                Context.Current = null;
                new Context(ServerFixture.ConnectionString, Context.GlobalName).DeleteDatabase(other);
            }
        }

        [Fact]
        public void AStationNodeImportedBesideItselfIsStoredUnderTheNameTheUserGivesTheConflict()
        {
            Stations(1);

            // The station, already present in its own system, is marked as existing; choosing
            // "Copy" stores the import under that name beside it.
            var result = ExportAndImport(system, conflict => conflict == Cataloger.Exist ? "Copy" : conflict);

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Equal(new[] { "Copy", "StationNode_1" }, Store().All<StationNode>().Select(s => s.Identifier).OrderBy(i => i));
        }

        [Fact]
        public void AClientIoScannerBlocksFreeSizesAndDisablingAddressAreReadBackAsTheExportWritesThem()
        {
            // An in-memory round trip through the export's serializer and deserializer.
            var stream = new System.IO.MemoryStream();
            using (var writer = new Data.Externalization.XmlSerializer(null, stream))
            {
                writer.Serialize(new ClientIoScannerBlock(null, null) { FreeReadSize = "3", FreeWriteSize = "4", DisablingAddress = "%MW10" });
            }

            // Rewound before reading, since the writer leaves the position at the end.
            stream.Position = 0;
            var read = (ClientIoScannerBlock)new Data.Externalization.XmlDeserializer(null, stream).Deserialize();
            Assert.Equal(new[] { "3", "4", "%MW10" }, new[] { read.FreeReadSize, read.FreeWriteSize, read.DisablingAddress });
        }

        [Fact]
        public void AStationNodeIsDeletedWithItsComputerHardwareAndItsCard()
        {
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });

            // Deleting the station also removes its hardware, card and socket.
            var result = server.Send(system, s => s.ExecuteCommand(new Delete { Target = station }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.Empty(Store().All<StationNode>());
            Assert.Empty(Store().All<ComputerHardware>());
            Assert.Empty(Store().All<NetworkInterfaceCard>());
            Assert.Empty(Store().All<EthernetSocket>());
        }

        [Fact]
        public void FoldersAreCreatedAndDeletedWithTheirContentInTheTopology()
        {
            var first = CreateFolder(root);
            var second = CreateFolder(root);
            var inner = CreateFolder(first);
            // Numbering is per parent, so the folder inside Folder_1 is Folder_1 too.
            Assert.Equal(new[] { "Folder_1", "Folder_2", "Folder_1" }, new[] { first, second, inner }.Select(f => Store().Open<TopologyFolder>(f.Key).Identifier));
            Assert.Equal("Folder_1", Store().Open<TopologyFolder>(inner.Key).ParentFolder.Identifier);

            // Deleting the first folder removes the folder inside it, leaving Folder_2.
            Assert.True(server.Send(system, s => s.ExecuteCommand(new Delete { Target = first })).IsSuccess);
            Assert.Equal(new[] { "Folder_2" }, Store().Where<TopologyFolder>("Identifier LIKE ?", "Folder%").Select(f => f.Identifier));
        }

        [Fact]
        public void TheTopologyRootCannotBeDeleted()
        {
            // The root refuses deletion and is still stored afterwards.
            var result = server.Send(system, s => s.ExecuteCommand(new Delete { Target = root }));

            Assert.False(result.IsSuccess);
            Assert.NotNull(Store().First<DomainRoot>());
        }

        [Fact]
        public void AFolderMovedBesideOneOfItsNameIsRenamedAndTheSummarySaysSo()
        {
            var outer = CreateFolder(root);
            var inner = CreateFolder(outer);
            // Moves the inner folder up to the root, where another Folder_1 already sits.
            var args = new MoveArgs { MovedItem = new List<Core.DataObjects.MoveOperationItem> { new Core.DataObjects.MoveOperationItem { MovedEntity = inner, LatestParent = root } } };

            // Sent through the MoveItems trigger on the root rather than as a named command.
            var result = server.Send(system, s => s.TryExecuteCommandUsingTrigger(root, CommandTriggers.MoveItems, args, CommandInvokingEnvironments.All));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The name clash is resolved with an _1 suffix, and the returned summary says so.
            Assert.Contains("Folder_1 is renamed to Folder_1_1.", ((ResultObject<System.Xml.Linq.XElement>)result).Result.ToString());
            Assert.Equal(new[] { "Folder_1", "Folder_1_1" }, Store().All<TopologyFolder>().Where(f => f.ParentFolder != null && f.ParentFolder.Key == root.Key).Select(f => f.Identifier).OrderBy(i => i));
        }

        /// <summary>
        /// Imports sections into a new station's engine as the client does, the client answering the sections
        /// offered (none: the deployed content is not yet refined) with its choice.
        /// </summary>
        private Result ImportSections(bool confirmed, string section)
        {
            // Each call builds templates and a new station, so every importing test starts from a
            // station with a card at 127.0.0.1.
            EthernetTemplates();
            var station = Create<NodeEntity>(new CreateStationNode { Target = root });
            // The record a deployment to the station's address leaves.
            Assert.True(ServiceHub.Instance.Run(system, Info(), context =>
            {
                // The hardware address matches the station's socket, and the content path names
                // the station just created.
                new DeploymentInfo(new DeploymentMetadata()) { HardwareAddress = "127.0.0.1", DeployedContent = Repository.DomainRoot.CreateLocalContent<Repository.LocalContent>("Deployed", "0.0.0", new[] { "Topology", "StationNode_1" }) };
                return true;
            }));
            // The station's execution services as the GetExecutionServices query answers them (a list of an interface has no contract of its own).
            ResultObjectList<IExecutionService> services = null;
            // Queried in-process; the first service found is the one the import command targets.
            ServiceHub.Instance.Run(system, Info(), context => { services = (ResultObjectList<IExecutionService>)new Topology.Queries.GetExecutionServices { Engine = context.DataProvider.Open<StationNode>(station.Key) }.Execute(); return true; });
            return ApplicationTests.SendAnswering(server, system, request =>
            {
                // No modified sections are offered; the reply carries the confirmation flag and
                // one chosen section.
                Assert.Empty(((Topology.Feedback.ImportSectionFeedback)request).ModifiedSections);
                return new Topology.Feedback.ImportSectionFeedbackReply { Confirmed = confirmed, SelectedSections = new List<string> { section } };
            }, s => s.ExecuteCommand(new Topology.Commands.Execution.ImportSectionsFromLogicalProject { Target = Store().Open<StationNode>(station.Key), ExecutionService = services.Result.First() }));
        }

        [Fact]
        public void SectionsChosenByTheClientAreImportedIntoTheEngineDeployedAtTheStationsAddress()
        {
            var result = ImportSections(true, "Section_1");

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // The engine at the station's address received the chosen section.
            Assert.Contains("Section_1", ControlRuntime.Engine.At("127.0.0.1").ImportedSections);
        }

        [Fact]
        public void SectionsTheClientDoesNotConfirmAreNotImported()
        {
            var result = ImportSections(false, "Section_2");

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Declining still succeeds, but the section never reaches the engine.
            Assert.DoesNotContain("Section_2", ControlRuntime.Engine.At("127.0.0.1").ImportedSections);
        }

        /// <summary>A new station with the controller runtime's service, as the controller system places it on the station's hardware.</summary>
        private StationNode SecuredStation()
        {
            EthernetTemplates();
            Create<NodeEntity>(new CreateStationNode { Target = root });
            // The controller runtime service is placed on the station's single hardware.
            Assert.True(ServiceHub.Instance.Run(system, Info(), context => { context.DataProvider.All<ComputerHardware>().Single().Create(hardware => new ControlRuntime.ControlRuntimeService(hardware, "ControlRuntime_1")); return true; }));
            return Store().All<StationNode>().Single();
        }

        [Fact]
        public void APasswordSetOnAStationsSecuredServiceProtectsItsEngine()
        {
            var result = server.Send(system, s => s.ExecuteCommand(new ModifyPassword { Engine = SecuredStation(), NewPassword = "Abcdef1!", ConfirmedPassword = "Abcdef1!" }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            Assert.True(((ModifyPasswordResult)result).IsProtected);
            Assert.True(Store().All<ControlRuntime.ControlRuntimeService>().Single().IsProtected);
            Assert.Equal("Abcdef1!", ControlRuntime.Engine.At("127.0.0.1").Password);
        }

        [Fact]
        public void APasswordWhoseConfirmationDiffersIsNotSetOnTheSecuredService()
        {
            // Cast directly: the mismatch is reported in PasswordMatchError, and neither the
            // service nor the engine is changed.
            var result = (ModifyPasswordResult)server.Send(system, s => s.ExecuteCommand(new ModifyPassword { Engine = SecuredStation(), NewPassword = "Abcdef1?", ConfirmedPassword = "Abcdef1!" }));

            Assert.Equal("Password confirmation does not match.", result.PasswordMatchError);
            Assert.False(Store().All<ControlRuntime.ControlRuntimeService>().Single().IsProtected);
            Assert.NotEqual("Abcdef1?", ControlRuntime.Engine.At("127.0.0.1").Password);
        }

        [Fact]
        public void ASecuredStationsSafetyApplicationIsLockedAndSwitchedToSafetyModeOnItsEngine()
        {
            var station = SecuredStation();

            // Locks first, then switches to safety; each result's flag confirms its own step.
            var locked = server.Send(system, s => s.ExecuteCommand(new LockOrUnlockSafety { Target = station, IsLockOperation = true }));
            var safety = server.Send(system, s => s.ExecuteCommand(new SwitchToSafetyOrMaintenance { Target = station, IsSwitchToSafety = true }));

            Assert.True(locked.IsSuccess && ((LockOrUnlockSafetyApplicationResult)locked).IsLockResult, locked.ReasonForFailure);
            Assert.True(safety.IsSuccess && ((SwitchToSafetyOrMaintenanceModeResult)safety).IsSwitchToSafetyResult, safety.ReasonForFailure);
            Assert.True(ControlRuntime.Engine.At("127.0.0.1").SafetyLocked && ControlRuntime.Engine.At("127.0.0.1").SafetyMode);
        }

        [Fact]
        public void AStationWithoutASecuredServiceKeepsNoPasswordAndSwitchesToNoSafetyMode()
        {
            var station = Stations(1)[0];

            // Without a secured service, the password command succeeds but protects nothing, and
            // the safety switch fails.
            var password = server.Send(system, s => s.ExecuteCommand(new ModifyPassword { Engine = station, NewPassword = "Abcdef1!", ConfirmedPassword = "Abcdef1!" }));
            var safety = server.Send(system, s => s.ExecuteCommand(new SwitchToSafetyOrMaintenance { Target = station, IsSwitchToSafety = true }));

            Assert.True(password.IsSuccess, password.ReasonForFailure);
            Assert.False(((ModifyPasswordResult)password).IsProtected);
            Assert.False(safety.IsSuccess);
            Assert.False(((SwitchToSafetyOrMaintenanceModeResult)safety).IsSwitchToSafetyResult);
        }
    }
}
