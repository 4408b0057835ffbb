using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Queries;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class ProjectTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ProjectTests(ServerFixture server)
        {
            this.server = server;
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
