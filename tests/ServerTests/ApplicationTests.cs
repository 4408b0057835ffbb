using System.Collections.Generic;
using System.Linq;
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
        private const string Sys = "AppTest";
        private readonly ServerFixture server;

        public ApplicationTests(ServerFixture server)
        {
            this.server = server;
            // What the server does when a system is created (NewSystemCreated): the application's root.
            ServiceHub.Instance.Run(Sys, new ContextInfo { System = Sys }, c => { ApplicationRoot.CreateRootOnSystemCreation(null, null); return true; });
        }

        private static Context Store => new Context(ServerFixture.ConnectionString, Sys);

        [Fact]
        public void CreateFolderAddsTheFolderUnderTheRootAndRefusesASecondOfThatName()
        {
            var root = Store.First<ApplicationRoot>();
            var created = server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = root, DefaultFolderPath = "Pumps" }));
            var again = server.Send(Sys, s => s.ExecuteCommand(new CreateFolder { Target = root, DefaultFolderPath = "Pumps" }));

            Assert.True(created.IsSuccess, created.ReasonForFailure);
            Assert.False(again.IsSuccess);
            Assert.Contains("Cannot create folder.", again.ReasonForFailure);
            var folder = Assert.Single(Store.All<ApplicationFolder>().Where(f => !(f is ApplicationRoot)));
            Assert.Equal("Pumps", folder.Identifier);
        }

        [Fact]
        public void CreateInstanceIsRefusedByTheLicenceAndCreatesNothing()
        {
            var args = new InstanceCreationArgs { InstanceCreationItem = new List<CreateInstanceItem> { new CreateInstanceItem { TemplateIdentifier = "Pump", TemplateVersion = "1.0" } } };
            var result = server.Send(Sys, s => s.ExecuteCommand(new CreateInstance { Target = Store.First<ApplicationRoot>(), Arguments = args }));

            Assert.False(result.IsSuccess);
            Assert.StartsWith("Aborting operation, license limit has reached or license not available.", result.ReasonForFailure);
            Assert.Empty(Store.All<ApplicationInstance>());
        }
    }
}
