/*
 * Runs queries through the shared server fixture's query service on the Global system and checks
 * the result objects that come back. The first test creates its entities inside a
 * PlatformServiceHub run before sending the query, then expects exactly the usage registered on
 * the template. The second test sends a facet filter query whose only column filter has an empty
 * "contained in" list, and expects an empty answer rather than a fault.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationServices;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class CoreQueryTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public CoreQueryTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void FetchCrossDomainUsageReturnsTheUsagesRegisteredForAnEntity()
        {
            UsageContainer template = null;
            // The template is captured here so that the query sent afterwards can target it. The
            // "unrelated" container registers a usage of the template, so it points the other way
            // and the test expects it to be left out.
            PlatformServiceHub.Instance.Run("Global", null, context =>
            {
                template = new UsageContainer(null, null, "template");
                template.RegisterUsage(new UsageContainer(null, null, "instance"), "instantiated");
                new UsageContainer(null, null, "unrelated").RegisterUsage(template);
                return true;
            });

            var result = server.Send(server.Queries, "Global", q => q.ExecuteQuery(new FetchCrossDomainUsage { Target = template }));

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            // Assert.Single fails unless there is exactly one entity, and it returns that entity
            // for the description check.
            var usage = (UsageContainer)Assert.Single(((ResultObjectList<Entity>)result).Result);
            Assert.Equal("instantiated", usage.UsageDescription);
        }

        [Fact]
        public void AFacetFilterWithAnEmptyInListIsBuiltAndRun()
        {
            // An IsContainedIn operator with no values is the edge case under test.
            var filter = new CacheColumnFilter { ColumnName = "ContainerName", Filters = new List<CacheFilterValue> { new CacheFilterValue { Operator = FilterOperator.IsContainedIn, Values = new List<object>() } } };

            var result = server.Send(server.Queries, "Global", q => q.ExecuteQuery(new Project.Queries.GetProjectFacetFilters { ColumnName = "Identifier", ContainerLevel = Project.ContainerLevel.Container, QueryParameters = new QueryParameters { ColumnFilters = new List<CacheColumnFilter> { filter } } }));

            Assert.Null(result.Fault);
            Assert.Empty(((ResultObjectList<string>)result).Result);
        }
    }
}
