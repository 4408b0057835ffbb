using System.IO;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Feedback;
using JaldeMex.ProcessExpert.Systems.ReportGeneration;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class ReportTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public ReportTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ASystemsReportIsWrittenAsPdf()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name);
            var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pdf");
            ClientFeedbackProvider.Channel = request => new GenerateReportFeedbackReply { IsSuccess = true, PathInfo = file };
            var reply = new ReportFeedbackReply
            {
                SystemReportDetails = new SystemReportDetails { FileFormat = "pdf", FileName = file, SystemName = name, Author = "tester", PageSize = "A4", PageOrientation = "Portrait", Header = "Plant report", ImageLogo = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources", "ZallanexLogo.jpg") }
            };

            var result = BackupTests.Run(server, new GenerateReport { Target = system, Reply = reply }, system.Namespace);

            Assert.True(result.IsSuccess, result.ReasonForFailure);
            var pdf = File.ReadAllText(((GenerateReportResult)result).ReportPath);
            Assert.StartsWith("%PDF", pdf);
            Assert.Contains("Plant report", pdf);
        }
    }
}
