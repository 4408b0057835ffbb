/*
 * Tests the data store's Context directly, with no server call. Each test instance works on a
 * system name of its own, sets a new Context as Context.Current, commits or rolls back, and reads
 * back through a further fresh context. Dispose clears Context.Current and then deletes both the
 * test's database and the global one.
 */
using System;
using System.Linq;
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
        /// The N format has no hyphens, so the first eight characters of a new Guid give a name
        /// that is unique per test instance; xUnit builds one instance per test.
        /// </summary>
        private readonly string system = "DataStoreTest" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public DataStoreTests()
        {
            ServerFixture.UseDatabasesOfItsOwn();
        }

        private Context Open()
        {
            // Each call replaces Context.Current. Entities constructed afterwards without a
            // context, such as new UsageContainer(...), are committed or rolled back by this one,
            // and the tests rely on that.
            return Context.Current = new Context(ServerFixture.ConnectionString, system);
        }

        public void Dispose()
        {
            // Current is cleared before the databases are deleted, so no later code finds a
            // context on a deleted system.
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
            // The first argument becomes the instance's ReferredEntity and the second, null here,
            // its DependentEntity; both are checked after the read-back.
            new UsageContainer(template, null, "instance");
            context.Commit();

            // Open() makes a new context, so the read comes from the store and not from what the
            // first context still holds.
            var instance = Open().Where<UsageContainer>("UsageDescription = ?", "instance").Single();
            Assert.Equal(template.Key, instance.ReferredEntity.Key);
            Assert.Equal("template", ((UsageContainer)instance.ReferredEntity).UsageDescription);
            Assert.Null(instance.DependentEntity);
        }

        [Fact]
        public void EntitiesRolledBackAreGone()
        {
            var context = Open();
            new UsageContainer(null, null, "draft");
            // The draft is discarded before any commit, so a fresh context finds no row with that
            // description.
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

            using (var statement = Open().CreateStatement())
            {
                // The statement uses the store's own dialect: the table is the entity's namespace
                // with dots turned into underscores, followed by the class name. Only the
                // exact-case "Pump" row matches, and that row is the first entity's key.
                statement.Prepare("SELECT TOP 1 %ID FROM JaldeMex_ProcessExpert_Core_DataObjects.UsageContainer WHERE %EXACT(UsageDescription) = ? ORDER BY %ID");
                using (var result = statement.Execute("Pump"))
                {
                    Assert.True(result.Next());
                    Assert.Equal(first.Key, result.Get<long>(0));
                    Assert.False(result.Next());
                }

                // Without %EXACT the comparison ignores case here, so "PUMP" counts both rows,
                // "Pump" and "pump": 2.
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
            // A facet built on an instance reference, with one animation object added before the
            // first commit.
            var facet = new Vjc.Project.GenieProjectFacet(new Vjc.Common.InstanceReference("Mixer_1", "MixerGenie", null));
            facet.AnimationObjects.Add(1);
            context.Commit();

            // What VjcBulkUpdate's SwapValues does with a genie the graphics builder swapped.
            context = Open();
            // The element is replaced by index through the list, with no property setter involved;
            // the commit must still write the changed list.
            context.Open<Vjc.Project.GenieProjectFacet>(facet.Key).AnimationObjects[0] = 2;
            context.Commit();

            // The list read back by a third context is compared element by element with a
            // one-element short array.
            Assert.Equal(new short[] { 2 }, Open().Open<Vjc.Project.GenieProjectFacet>(facet.Key).AnimationObjects);
        }
    }
}
