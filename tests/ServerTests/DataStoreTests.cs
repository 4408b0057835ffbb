/*
 * Exercises the data store directly, outside the server, with each test working on a system named
 * for that test instance. Open replaces Context.Current on every call. A second Open therefore
 * reads through a context that did not write the data. Dispose clears the current context, then
 * drops both the test's system and the Global database. The tests cover commit and read-back,
 * rollback, raw statements in the store's SQL dialect, an in-place list change, and the XSLT
 * configuration override.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// The domain's entities in the data store, on a system (database) of their own.
    /// </summary>
    public sealed class DataStoreTests : IDisposable
    {
        /// <summary>
        /// Takes the first 8 of the 32 hex digits of a new Guid, giving names like
        /// DataStoreTest3f2a9c1b. xUnit builds a new instance for each test, so no two tests share
        /// a system.
        /// </summary>
        private readonly string system = "DataStoreTest" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public DataStoreTests()
        {
            ServerFixture.UseDatabasesOfItsOwn();
        }

        private Context Open()
        {
            // The entities the tests construct are never handed to a context, yet Commit writes
            // them. The tests therefore depend on this context being set as Context.Current.
            return Context.Current = new Context(ServerFixture.ConnectionString, system);
        }

        public void Dispose()
        {
            // Cleared first so that no current context is left pointing at a database about to be
            // deleted.
            Context.Current = null;
            var context = new Context(ServerFixture.ConnectionString, Context.GlobalName);
            context.DeleteDatabase(system);
            context.DeleteDatabase(Context.GlobalName);
        }

        [Fact]
        public void EntitiesAndTheirReferencesCommittedTogetherAreReadBackByAFreshContext()
        {
            var context = Open();
            var template = new UsageContainer(null, null, "template");
            new UsageContainer(template, null, "instance");
            context.Commit();

            var instance = Open().Where<UsageContainer>("UsageDescription = ?", "instance").Single();
            // The constructor's first argument becomes ReferredEntity. The second, passed as null,
            // leaves DependentEntity null, as checked below.
            Assert.Equal(template.Key, instance.ReferredEntity.Key);
            Assert.Equal("template", ((UsageContainer)instance.ReferredEntity).UsageDescription);
            Assert.Null(instance.DependentEntity);
        }

        [Fact]
        public void EntitiesRolledBackAreGone()
        {
            var context = Open();
            new UsageContainer(null, null, "draft");
            context.Rollback();

            Assert.False(Open().Any<UsageContainer>("UsageDescription = ?", "draft"));
        }

        [Fact]
        public void StatementsRunTheDialectThePartsWrite()
        {
            var context = Open();
            var first = new UsageContainer(null, null, "Pump");
            new UsageContainer(null, null, "pump");
            context.Commit();

            // The table name is the class's namespace with dots replaced by underscores, followed
            // by the class name.
            using (var statement = Open().CreateStatement())
            {
                statement.Prepare("SELECT TOP 1 %ID FROM JaldeMex_ProcessExpert_Core_DataObjects.UsageContainer WHERE %EXACT(UsageDescription) = ? ORDER BY %ID");
                using (var result = statement.Execute("Pump"))
                {
                    Assert.True(result.Next());
                    Assert.Equal(first.Key, result.Get<long>(0));
                    Assert.False(result.Next());
                }

                // Both "Pump" and "pump" are counted when searching for "PUMP", so the plain
                // comparison ignores case.
                statement.Prepare("SELECT COUNT(*) FROM JaldeMex_ProcessExpert_Core_DataObjects.UsageContainer WHERE UsageDescription = ?");
                using (var result = statement.Execute("PUMP"))
                {
                    Assert.True(result.Next());
                    Assert.Equal(2L, result.Get<long>(0));
                }
            }
        }

        [Fact]
        public void AListMemberChangedInPlaceIsWrittenAtTheCommit()
        {
            var context = Open();
            var facet = new Vjc.Project.GenieProjectFacet(new Vjc.Common.InstanceReference("Mixer_1", "MixerGenie", null));
            facet.AnimationObjects.Add(1);
            context.Commit();

            // What VjcBulkUpdate's SwapValues does with a genie the graphics builder swapped.
            context = Open();
            // Only an element of the list is assigned, never the property itself, so the commit
            // must notice the change made in place.
            context.Open<Vjc.Project.GenieProjectFacet>(facet.Key).AnimationObjects[0] = 2;
            context.Commit();

            // The list holds shorts, so 1 and 2 above are stored as short values.
            Assert.Equal(new short[] { 2 }, Open().Open<Vjc.Project.GenieProjectFacet>(facet.Key).AnimationObjects);
        }

        [Fact]
        public void TheConfigurationOverrideKeepsSameNamedElementsWithoutAttributesOfBothFiles()
        {
            var overrideFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            File.WriteAllText(overrideFile, "<Config><Path>c</Path><Path>d</Path></Config>");
            var transform = new XslCompiledTransform();
            // XsltSettings(true, false) enables the document() function and disables script. The
            // XmlUrlResolver lets the stylesheet open the override file given by URI.
            transform.Load(XmlReader.Create(new StringReader(FoundationUtils.Configuration.XsltOverride.Data)), new XsltSettings(true, false), new XmlUrlResolver());
            var arguments = new XsltArgumentList();
            // The parameter is passed as an absolute file URI with an empty namespace.
            arguments.AddParam("overrideFile", string.Empty, new Uri(overrideFile).AbsoluteUri);
            var merged = new StringWriter();
            using (var writer = XmlWriter.Create(merged))
            {
                transform.Transform(XmlReader.Create(new StringReader("<Config><Path>a</Path><Path>b</Path></Config>")), arguments, writer, new XmlUrlResolver());
            }
            File.Delete(overrideFile);

            // The base file's elements come first, then the override's, with none merged away.
            Assert.Equal(new[] { "a", "b", "c", "d" }, XDocument.Parse(merged.ToString()).Root.Elements("Path").Select(p => p.Value));
        }
    }
}
