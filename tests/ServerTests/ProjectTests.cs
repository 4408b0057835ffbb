using System.Collections.Generic;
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
        private const string Sys = "ProjTest";
        private readonly ServerFixture server;

        public ProjectTests(ServerFixture server)
        {
            this.server = server;
            // What the server does when a system is created (NewSystemCreated): the project root.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ProjectDomainRoot.CreateRootOnSystemCreation(null, null); return true; });
        }

        [Fact]
        public void TheProjectRootIsMadeOnceAndHoldsNoProjectUntilOneIsCreated()
        {
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ProjectDomainRoot.CreateRootOnSystemCreation(null, null); return true; });
            var root = (ResultObject<ProjectDomainRoot>)server.Send(server.Queries, Sys, q => q.ExecuteQuery(new GetProjectRoot()));
            var projects = (ResultObjectList<Project.Project>)server.Send(server.Queries, Sys, q => q.ExecuteQuery(new GetControlProjectsList()));

            Assert.Single(new Context(ServerFixture.ConnectionString, Sys).All<ProjectDomainRoot>());
            Assert.True(root.IsSuccess);
            Assert.Empty(root.Result.Projects);
            Assert.Empty(projects.Result);
        }

        [Fact]
        public void MovingFacetsBetweenContainersTheStoreDoesNotHoldMovesNothing()
        {
            var args = new MoveFacetArgs { SourceContainerKey = 9001, TargetContainerKey = 9002, ProjectKey = 9000, SourceFacets = new List<ProjectFacet>() };
            var result = server.Send(Sys, s => s.ExecuteCommand(new MoveFacet { Target = "Project.Naming", Arguments = args }));

            Assert.False(result.IsSuccess);
            Assert.Null(result.ReasonForFailure);
        }

        [Fact]
        public void TheProjectExplorerStaysClosedWhileTheLicenceRefusesTheInstanceCount()
        {
            var result = server.Send(server.Queries, "Global", q => q.ExecuteQuery(new CanOpenProjectExplorer()));

            var answer = ((ResultObject<CanOpenProjectExplorerResult>)result).Result;
            Assert.False(answer.IsSuccess);
            Assert.StartsWith("Unable to open Project Explorer.", answer.Reason);
        }

        [Fact]
        public void SaveExpressionCommandRunsOnItsTargetAndAnswersWithAPlainResult()
        {
            var result = server.Send("Global", s => s.ExecuteCommand(new SaveExpressionCommand { Target = "Project.Naming" }));

            Assert.False(result.IsSuccess);
            Assert.Null(result.ReasonForFailure);
        }

        [Fact]
        public void ARefinementIsRefusedOnATargetThatCannotBeRefined()
        {
            var result = server.Send("Global", s => s.ExecuteCommand(new StartRefinement { Target = "Project.Naming" }));

            Assert.False(result.IsSuccess);
            Assert.Equal("StartRefinement cannot be executed on this target.", result.ReasonForFailure);
        }
    }
}
