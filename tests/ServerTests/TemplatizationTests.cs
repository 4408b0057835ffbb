/*
 * Drives a running server end to end through its command and query services and checks what the
 * data store holds afterwards. The TemplatizationTests tests work mostly through four helpers.
 * NewTemplate makes sure the global root exists and creates a template. Run sends a command or
 * query and unwraps its answer. Stored rereads an entity from the store by key, and Catalog builds
 * the XML catalog that export takes. Each class gets its own ServerFixture instance that all of
 * its tests share, so tests create fresh templates instead of relying on an empty store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Templatization.Queries;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// Templates created, edited, saved and locked as the templatization work area sends its commands.
    /// </summary>
    public class TemplatizationTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// xUnit builds one ServerFixture per test class and hands the same instance to every test
        /// in it, so templates made by earlier tests stay in the store.
        /// </summary>
        private readonly ServerFixture server;

        public TemplatizationTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>A new template at the root of the global system, whose root the server keeps.</summary>
        private BaseTemplate NewTemplate(Type type = null)
        {
            // The root is fetched or created inside a context on the global system before
            // CreateTemplate is sent. The assertion fails if GetOrCreateRoot answers null.
            Assert.True(ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, context => Root.GetOrCreateRoot() != null));
            // With no type given, the template is an Application composite. The command carries
            // the type's full name, not the Type itself.
            return Run<BaseTemplate>(new CreateTemplate { Type = (type ?? typeof(Templatization.Composites.Application)).FullName });
        }

        private T Run<T>(CommandInfo command)
        {
            // Queries derive from CommandInfo, so the one helper serves both. A QueryInfo goes to
            // the query service and anything else to the command service, both on the "Global"
            // system.
            var result = command is QueryInfo ? server.Send<IQueryService, Result>(server.Queries, "Global", q => q.ExecuteQuery((QueryInfo)command)) : server.Send("Global", s => s.ExecuteCommand(command));
            // A failed call stops the test here with the server's ReasonForFailure as the
            // assertion message.
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Only a ResultObject<T> is unwrapped. Any other answer, such as one whose payload has
            // a different type, gives default(T). That is why Run<object> serves commands whose
            // answer the test ignores.
            return result is ResultObject<T> ? ((ResultObject<T>)result).Result : default(T);
        }

        /// <summary>What the data store holds now, read through a context left open (as a client's copy reads its members).</summary>
        private static T Stored<T>(Entity entity, string condition = "%ID = ?") where T : class
        {
            // The key fills the "?" of the condition. Tests pass another condition, such as
            // "TemplateKey = ?", to find rows that point at the entity instead of the entity
            // itself. They rely on a null answer once the entity has been deleted.
            return new Context(ServerFixture.ConnectionString, "Global").First<T>(condition, entity.Key);
        }

        [Fact]
        public void AnIncludedTemplateHasTheTemplateIncludingItAsItsUsageAndBothAreInTheCatalog()
        {
            var used = NewTemplate();
            var user = NewTemplate();
            Run<Element>(new CreateInclude { Aggregate = user, BaseTemplate = used, Position = new Position(100, 100) });

            // GetUsages on the included template answers exactly one usage, and it belongs to the
            // template holding the include.
            Assert.Equal(user.Key, Assert.Single(Run<IList<GetUsagesResult>>(new GetUsages { Target = used })).BaseTemplate.Key);
            // GetOrCreateRoot answers the root already in the store rather than a second one.
            Assert.Equal(new Context(ServerFixture.ConnectionString, "Global").First<Root>().Key, Run<Root>(new GetOrCreateRoot()).Key);
            Assert.Contains(used.Identifier, Run<XElement>(new GetCatalog()).ToString());
        }

        [Fact]
        public void ASavedTemplateIsStoredUnderItsNewVersionAndCompiled()
        {
            var template = NewTemplate();
            // Target and Original are the same unedited template, no locations are passed and the
            // state is unchanged. So only the identifier and version change.
            var saved = Run<SaveTemplateResult>(new SaveTemplate { Target = template, Original = template, Locations = new List<Entity>(), NewIdentifier = "Pump", NewVersion = new Version(1, 1, 0), NewState = template.State, OldState = template.State }).BaseTemplate;

            // Version(1, 1, 0) prints its three given parts, so the stored values join to "Pump
            // 1.1.0".
            Assert.Equal("Pump 1.1.0", Stored<BaseTemplate>(saved).Identifier + " " + Stored<BaseTemplate>(saved).Version);
            // Saving also records a compiled template, found by its TemplateKey, whose assembly
            // file must exist on disk.
            Assert.True(System.IO.File.Exists(Stored<SolverCodeGenerator.CompiledTemplate>(saved, "TemplateKey = ?").AssemblyPath));
        }

        [Fact]
        public void ABindingIntoAMemberAlreadyBoundIsNotCreated()
        {
            // The template is reread as an Interface so its ports A and B are loaded.
            var outer = Stored<Interface>(NewTemplate(typeof(Interface)));
            Run<object>(new CreateElementary { Aggregate = outer, Flow = FlowType.A2B, Type = CanonicalType.Integer, Identifier = "Level" });
            // The copy read before CreateElementary lacks the new member, so the interface is read
            // again.
            var stored = Stored<Interface>(outer);

            // Creating the elementary already bound A's first member to B's first member. Asking
            // for that same binding answers no Binding.
            Assert.Null(Run<Binding>(new CreateBinding { Aggregate = stored, Source = (IBindable)stored.A.Members[0], Destination = (IBindable)stored.B.Members[0] }));
            // The store still holds only the one binding made with the member.
            Assert.Single(Stored<Interface>(outer).Bindings);
        }

        [Fact]
        public void AFolderChosenWithItsSubfolderGivesTheCatalog()
        {
            NewTemplate();
            // The folder hangs under the root and the subfolder under the folder. Both are then
            // passed as targets of a single catalog query.
            var folder = Run<Folder>(new CreateFolder { Aggregate = Run<Root>(new GetOrCreateRoot()) });
            var subfolder = Run<Folder>(new CreateFolder { Aggregate = folder });

            Assert.NotNull(Run<XElement>(new GetCatalog { Targets = new List<object> { folder, subfolder } }));
        }

        /// <summary>The catalog of a template as the work area sends it to export or import.</summary>
        private XElement Catalog(BaseTemplate template)
        {
            var catalog = Run<XElement>(new GetCatalog { Targets = new List<object> { template } });
            // Each Reference's Target is matched to the Template element whose ID attribute holds
            // the same value. First throws if the catalog carries no such template.
            foreach (var reference in catalog.Descendants("Reference"))
            {
                // The work area's catalog names each reference's template by its signature (CatalogReferenceViewModel).
                reference.SetAttributeValue("Fragment", catalog.Element("Templates").Elements("Template").First(t => t.Attribute("ID").Value == reference.Element("Target").Value).Element("Signature").Value);
            }

            return catalog;
        }

        /// <summary>
        /// Export answers only a file name, and Import needs the full path in the configured
        /// temporary folder.
        /// </summary>
        private static string Temporary(string file) => System.IO.Path.Combine(FoundationUtils.Configuration.Folders.Temporary, file);

        [Fact]
        public void AnExportedTemplateDeletedComesBackWithItsReferenceOnImport()
        {
            var template = NewTemplate();
            var file = Run<string>(new Export { Catalog = Catalog(template) });
            // Deleting the template's default reference, its only one, removes the template too,
            // as DeletingATemplatesOnlyReferenceDeletesTheTemplate shows.
            Run<object>(new DeleteReferences { Targets = new List<object> { Run<Reference>(new GetDefaultReference { Target = template }) } });

            Run<object>(new Import { ImportFile = Temporary(file) });

            // The template is found again by its signature, since the signature is what the
            // catalog keeps for it.
            var imported = new Context(ServerFixture.ConnectionString, "Global").First<BaseTemplate>("Signature = ?", template.Signature);
            Assert.Equal(template.Identifier, imported.Identifier);
            // Import also puts back a root reference that points at the imported template.
            Assert.Contains(new Context(ServerFixture.ConnectionString, "Global").First<Root>().Children.OfType<Reference>(), r => r.Target.Key == imported.Key);
        }

        [Fact]
        public void ATemplateImportedOverItselfKeepsItsOneReference()
        {
            var template = NewTemplate();

            // Here nothing is deleted before the import, so the exported template is still in the
            // store when it comes back.
            Run<object>(new Import { ImportFile = Temporary(Run<string>(new Export { Catalog = Catalog(template) })) });

            // The single reference to the original key shows the import matched the existing
            // template instead of adding a copy or a second reference.
            Assert.Single(new Context(ServerFixture.ConnectionString, "Global").First<Root>().Children.OfType<Reference>(), r => r.Target.Key == template.Key);
        }

        [Fact]
        public void AnImportOfATemplateWhoseNameAndVersionHoldAnotherSignatureIsMarkedAsAConflict()
        {
            var catalog = Catalog(NewTemplate());
            // The template keeps its name and version but takes a random signature, so the store's
            // template with that name and version holds another signature.
            catalog.Element("Templates").Element("Template").SetElementValue("Signature", Guid.NewGuid());

            // ImportSynchronize answers a list of catalogs, and the first one carries the marked
            // templates.
            var synchronized = Run<List<XElement>>(new ImportSynchronize { Catalog = catalog })[0];

            Assert.Equal("true", synchronized.Element("Templates").Element("Template").Attribute("Conflict").Value);
        }

        [Fact]
        public void ATemplateLockedInTheEditorIsSavedFromItsEditedCopy()
        {
            var template = NewTemplate();
            // Locking with Edit answers the edited copy, which is what the editor saves from.
            var edited = Run<GetTemplateResult>(new GetAndLockTemplate { Target = template, Edit = true }).BaseTemplate;

            // The edited copy is the Target, and the stored template is the Original it replaces.
            var saved = Run<SaveTemplateResult>(new SaveTemplate { Target = edited, Original = template, Locations = new List<Entity>(), NewIdentifier = "Valve", NewVersion = new Version(2, 0, 0), NewState = template.State, OldState = template.State }).BaseTemplate;

            Assert.Equal("Valve 2.0.0", Stored<BaseTemplate>(saved).Identifier + " " + Stored<BaseTemplate>(saved).Version);
            // After the save, the original key no longer reads back from the store.
            Assert.Null(Stored<BaseTemplate>(template));
        }

        [Fact]
        public void DeletingATemplatesOnlyReferenceDeletesTheTemplate()
        {
            var template = NewTemplate();
            var reference = Run<Reference>(new GetDefaultReference { Target = template });

            Run<object>(new DeleteReferences { Targets = new List<object> { reference } });

            Assert.Null(Stored<BaseTemplate>(template));
        }

        [Fact]
        public void AParameterARuleRowAndAnAttributesValuesEditedOverTheServiceAreStored()
        {
            // Reading the template as a Template gives it the Rules and Attributes lists the
            // commands below address.
            var template = Stored<Template>(NewTemplate());
            var parameter = (Parameter)Run<Element>(new CreateParameter { Aggregate = template, Identifier = "Speed", Position = new Position(30, 120) });
            // CreateRule on the first rule adds one row to it, which the assertion below counts.
            Run<object>(new CreateRule { Aggregate = template, Target = template.Rules[0] });
            // The value is sent with surrounding spaces, and the store keeps it trimmed to
            // "Ethernet".
            Run<object>(new UpdateAttribute { Aggregate = template, Target = template.Attributes[0], Values = new List<string> { " Ethernet " } });

            var stored = Stored<Template>(template);
            Assert.Contains(stored.Elements.OfType<Parameter>(), p => p.Key == parameter.Key);
            Assert.Single(stored.Rules[0].Rows);
            Assert.Equal("Ethernet", Assert.Single(stored.Attributes[0].Values));
        }

        [Fact]
        public void AnAttributeValueHoldingACommaComesBackAsOneValueWhenItsExportedTemplateIsImported()
        {
            var template = Stored<Template>(NewTemplate());
            // The single value contains a comma, so a round trip that splits values on commas
            // would give back two values.
            Run<object>(new UpdateAttribute { Aggregate = template, Target = template.Attributes[0], Values = new List<string> { "Profinet, Ethernet" } });
            var file = Run<string>(new Export { Catalog = Catalog(template) });
            Run<object>(new DeleteReferences { Targets = new List<object> { Run<Reference>(new GetDefaultReference { Target = template }) } });

            Run<object>(new Import { ImportFile = Temporary(file) });

            // After the delete and import, the template is found by signature, as in the earlier
            // export test.
            var imported = new Context(ServerFixture.ConnectionString, "Global").First<Template>("Signature = ?", template.Signature);
            Assert.Equal("Profinet, Ethernet", Assert.Single(imported.Attributes[0].Values));
        }

        [Fact]
        public void ARuleColumnCreatedBeforeAnotherInATableWithARowPutsTheRowsNewCellBeforeThatColumnsCell()
        {
            var template = NewTemplate();
            // Two includes, each exposing one parameter, give the template's rule table two
            // columns.
            NewInclude(template, "Speed");
            NewInclude(template, "Level");
            var composite = Stored<Composite>(template);
            // CreateRule on the table adds the one row whose cells are then followed.
            Run<object>(new CreateRule { Aggregate = composite, Target = composite.TemplatesRuleTable });
            var table = Stored<Composite>(template).TemplatesRuleTable;
            var first = table.Columns[0];
            var second = table.Columns[1];
            var row = Assert.Single(table.Rows);
            var firstCell = row.Cells[0];
            // The column changes from here on are made on the loaded table object only, with no
            // command sent to the server.
            table.DeleteColumn(second);

            // The deleted column's member comes back as a new column placed before the first
            // column.
            var created = table.CreateColumn(second.Member, first, false);

            // The new column comes first, and the first column moves to index 1.
            Assert.Equal(new[] { created, first }, table.Columns);
            // The first column's cell object moved to index 1 with its column, so the row's new
            // cell went in at index 0.
            Assert.Same(firstCell, row.Cells[1]);
        }

        [Fact]
        public void AnInterfacesElementaryAndNestedMembersAreStoredOnItsPortsWithTheirBindings()
        {
            var inner = Stored<Interface>(NewTemplate(typeof(Interface)));
            var outer = Stored<Interface>(NewTemplate(typeof(Interface)));
            Run<object>(new CreateElementary { Aggregate = outer, Flow = FlowType.A2B, Type = CanonicalType.Integer, Identifier = "Level" });
            // The nested member's type is the other interface template.
            Run<object>(new CreateNested { Aggregate = outer, Flow = FlowType.A2B, Type = inner, Identifier = "Inner" });

            var stored = Stored<Interface>(outer);
            // Members sit on port A in the order they were created.
            Assert.Equal(new[] { "Level", "Inner" }, stored.A.Members.Select(m => m.Identifier));
            // Each of the two members brings one binding.
            Assert.Equal(2, stored.Bindings.Count);
        }

        [Fact]
        public void CreateTemplateStoresANewTemplateTheRootReferences()
        {
            var template = NewTemplate();

            using (var context = new Context(ServerFixture.ConnectionString, "Global"))
            {
                var stored = context.First<BaseTemplate>("%ID = ?", template.Key);
                Assert.Equal(template.Identifier, stored.Identifier);
                Assert.Contains(context.First<Root>().Children.OfType<Reference>(), r => r.Target.Key == template.Key);
            }
        }

        [Fact]
        public void ATemplateLockedForEditingRefusesAnotherSessionsEditUntilUnlocked()
        {
            var template = NewTemplate();
            // A second session is registered with a new id, so the two sessions can compete for
            // the same template's lock.
            var other = ServerFixture.Register(Guid.NewGuid());
            // The lambda sends GetAndLockTemplate with Edit on behalf of whichever session it is
            // given.
            Func<Guid, Result> edit = session => server.Send(session, server.Commands, "Global", s => s.ExecuteCommand(new GetAndLockTemplate { Target = template, Edit = true }));

            Assert.True(edit(server.SessionId).IsSuccess);
            // While the first session holds the lock, the other session's edit request fails.
            Assert.False(edit(other).IsSuccess);

            // The unlock goes through the same Send overload that Run uses, without naming a
            // session.
            Assert.True(server.Send("Global", s => s.ExecuteCommand(new UnlockTemplate { Target = template })).IsSuccess);
            // Once the template is unlocked, the other session can take the lock.
            Assert.True(edit(other).IsSuccess);
        }

        [Fact]
        public void AParametersEditedValueIsUndoneAndRedoneUntilTheTemplateIsSaved()
        {
            var template = Stored<Template>(NewTemplate());
            var parameter = (Parameter)Run<Element>(new CreateParameter { Aggregate = template, Identifier = "Speed", Position = new Position(30, 120) });
            // The default value before any edit, which Undo must bring back.
            var old = Stored<Parameter>(parameter).DefaultValue;
            // The editor's frame sends its caller id with each call: its undo stack is its own.
            var caller = System.ServiceModel.Channels.MessageHeader.CreateHeader("CallerID", "urn:pe", Guid.NewGuid());
            // The send and canUndo lambdas add the same caller header to each outgoing message, so
            // the edit, undo, redo and query all address one undo stack.
            Func<CommandInfo, Result> send = command => server.Send("Global", s => { OperationContext.Current.OutgoingMessageHeaders.Add(caller); return s.ExecuteCommand(command); });
            // The query's payload is an object, cast to bool here.
            Func<bool> canUndo = () => (bool)((ResultObject<object>)server.Send<IQueryService, Result>(server.Queries, "Global", q => { OperationContext.Current.OutgoingMessageHeaders.Add(caller); return q.ExecuteQuery(new CanUndo()); })).Result;

            Assert.True(send(new UpdateElementProperty { Aggregate = template, Element = parameter, Property = "DefaultValue", Value = "7" }).IsSuccess);
            Assert.True(send(new Undo { Aggregate = template }).IsSuccess);
            Assert.Equal(old, Stored<Parameter>(parameter).DefaultValue);
            // After undoing the only edit, nothing is left to undo.
            Assert.False(canUndo());

            Assert.True(send(new Redo { Aggregate = template }).IsSuccess);
            Assert.Equal("7", Stored<Parameter>(parameter).DefaultValue);
            // Redo puts the edit back on the stack, so undo becomes possible again.
            Assert.True(canUndo());

            // The save keeps the identifier and raises the version to 1.1.0.
            Assert.True(send(new SaveTemplate { Target = template, Original = template, Locations = new List<Entity>(), NewIdentifier = template.Identifier, NewVersion = new Version(1, 1, 0), NewState = template.State, OldState = template.State }).IsSuccess);
            // Saving empties the undo stack.
            Assert.False(canUndo());
        }

        /// <summary>A template including another one, whose parameter the include exposes.</summary>
        private Element NewInclude(BaseTemplate template, string parameter)
        {
            // The template to be included is reread as a Template so a parameter can be created in
            // it.
            var included = Stored<Template>(NewTemplate());
            Run<Element>(new CreateParameter { Aggregate = included, Identifier = parameter, Position = new Position(30, 120) });
            // The include refers to a freshly read copy of the included template, so that copy
            // holds the new parameter. The include element is what NewInclude returns.
            return Run<Element>(new CreateInclude { Aggregate = template, BaseTemplate = Stored<BaseTemplate>(included), Position = new Position(100, 100) });
        }

        [Fact]
        public void TemplateEditorCommandsAnswerTheElementsTheyCreateAndDelete()
        {
            var template = NewTemplate();
            // The include's members are searched for the exposed parameter named after the one
            // created in the included template.
            var exposed = Stored<Include>(NewInclude(template, "Speed")).Members.Collect<ExposedParameter>().Single(p => p.Identifier == "Speed");

            // CreateBoundedParameter answers its effects as expected objects: exactly one new
            // Parameter and one Binding.
            var created = Run<Templatization.Commands.Generic.ExpectedObjectsResult>(new CreateBoundedParameter { Aggregate = Stored<Template>(template), Target = exposed });
            var parameter = Assert.Single(created.ExpectedObjects.OfType<Parameter>());
            Assert.Single(created.ExpectedObjects.OfType<Binding>());

            // DeleteElements answers the removed parameter among its obsolete objects.
            var deleted = Run<Templatization.Commands.Generic.ExpectedObjectsResult>(new Templatization.Commands.Generic.DeleteElements { Aggregate = Stored<Template>(template), Targets = new List<object> { parameter } });
            Assert.Equal(parameter.Key, Assert.Single(deleted.ObsoleteObjects.OfType<Parameter>()).Key);
        }

        /// <summary>A query's answer as the template editor gets it from the query service.</summary>
        private Result Ask(QueryInfo query)
        {
            // Unlike Run, this neither asserts success nor unwraps the answer. Each caller casts
            // the Result to the exact ResultObject type it expects.
            return server.Send<IQueryService, Result>(server.Queries, "Global", q => q.ExecuteQuery(query));
        }

        [Fact]
        public void TheTemplateEditorsFirstLoadAnswersTheStoredGroupsAndTemplatesAndATemplatesTaxonomyItsIncludes()
        {
            var template = NewTemplate();
            var include = NewInclude(template, "Speed");

            // The first load answers the stored root and the templates in one list of entities.
            var loaded = ((ResultObject<IEnumerable<Entity>>)Ask(new LoadTemplateData())).Result.ToList();
            Assert.Contains(loaded.OfType<Root>(), r => r.Key == new Context(ServerFixture.ConnectionString, "Global").First<Root>().Key);
            Assert.Contains(loaded.OfType<BaseTemplate>(), t => t.Key == template.Key);
            // The template's taxonomy includes the include element created in it.
            Assert.Contains(((ResultObject<IEnumerable<Entity>>)Ask(new GetTaxonomy { Target = template })).Result, e => e.Key == include.Key);
        }

        [Fact]
        public void AnswersOfOneContractNameOrOfAGenericBaseArriveAsTheTypesTheClientReads()
        {
            // A StationNode facet template is reread by its own type so its attributes are loaded.
            var template = Stored<Templatization.Facets.StationNode>(NewTemplate(typeof(Templatization.Facets.StationNode)));
            // Each cast below names the exact answer type, IList, List or IDictionary, so an
            // answer of another type fails with an InvalidCastException.
            Assert.Empty(((ResultObject<IList<string>>)Ask(new GetExternalReferencesSystems { Target = template })).Result);
            Assert.Contains(typeof(Templatization.Composites.Application).FullName, ((ResultObject<List<string>>)Ask(new GetSupportedTypes { Target = new Context(ServerFixture.ConnectionString, "Global").First<Root>() })).Result);
            var values = ((ResultObject<IDictionary<Templatization.Attribute, List<string>>>)Ask(new GetAttributesValues { Target = template })).Result;
            // Exactly one attribute is named "Hardware Family", and "Platform Server" is among its
            // values.
            Assert.Contains("Platform Server", Assert.Single(values, v => v.Key.Identifier == "Hardware Family").Value);
        }

        [Fact]
        public void AnIncludeUpdatedWithAutoDeferIsAnsweredObsoleteAndTheNewTemplatesParameterDeferred()
        {
            var template = NewTemplate();
            var include = NewInclude(template, "Speed");
            var changed = Stored<Template>(NewTemplate());
            Run<Element>(new CreateParameter { Aggregate = changed, Identifier = "Level", Position = new Position(30, 120) });

            // The include is pointed at the changed template, whose parameter differs from the one
            // the include exposed. IsAutoDeferred is set on the update.
            var result = Run<Templatization.Commands.Generic.ExpectedObjectsResult>(new UpdateElement { Aggregate = Stored<Template>(template), Target = Stored<Element>(include), Reference = changed, IsAutoDeferred = true });

            // The old include element is answered as obsolete.
            Assert.Contains(result.ObsoleteObjects.OfType<Include>(), e => e.Key == include.Key);
            // The template ends up holding a single DeferredParameter.
            Assert.Single(Stored<Template>(template).Elements.OfType<DeferredParameter>());
        }
    }

    /// <summary>The template root of a freshly started server (a fixture of its own: no test has asked for the root).</summary>
    public class TemplateRootAtStartTests : IClassFixture<ServerFixture>
    {
        [Fact]
        public void AStartedServerHoldsTheGlobalTemplateRootBeforeAnyClientAsks()
        {
            // The root is looked up directly in the store on the global system, with no command or
            // query that could create it.
            Assert.True(new Context(ServerFixture.ConnectionString, Context.GlobalName).Any<Root>());
        }
    }

    /// <summary>The template library protected by its offline password (a fixture of its own: the password stays).</summary>
    public class TemplateProtectionTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public TemplateProtectionTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void AProtectedTemplateLibraryVerifiesOnlyItsOwnPassword()
        {
            // The password is stored on the root from inside a global-system context, and the
            // lambda answers true so the assertion checks that the run succeeded.
            Assert.True(ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, context =>
            {
                Root.GetOrCreateRoot().StoreTemplateOfflineSecurityPassword("Pump#2024a");
                return true;
            }));
            // The verify command answers a ResultValue<bool>, whose Result tells whether the
            // password matched.
            Func<string, bool> verify = password => ((ResultValue<bool>)server.Send("Global", s => s.ExecuteCommand(new VerifyTemplateOfflinePassword { Password = password }))).Result;

            // A wrong password is refused, and the stored one is accepted next.
            Assert.False(verify("Wrong#2024a"));
            Assert.True(verify("Pump#2024a"));
        }
    }
}
