using System;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    /// <summary>
    /// Templates created and locked as the templatization work area sends its commands.
    /// </summary>
    public class TemplatizationTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public TemplatizationTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>A new template at the root of the global system, whose root the server keeps.</summary>
        private BaseTemplate NewTemplate()
        {
            Assert.True(ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, context => Root.GetOrCreateRoot() != null));
            var result = server.Send("Global", s => s.ExecuteCommand(new CreateTemplate { Type = typeof(Templatization.Composites.Application).FullName }));
            Assert.True(result.IsSuccess, result.ReasonForFailure);
            return ((ResultObject<BaseTemplate>)result).Result;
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
            var other = ServerFixture.Register(Guid.NewGuid());
            Func<Guid, Result> edit = session => server.Send(session, server.Commands, "Global", s => s.ExecuteCommand(new GetAndLockTemplate { Target = template, Edit = true }));

            Assert.True(edit(server.SessionId).IsSuccess);
            Assert.False(edit(other).IsSuccess);

            Assert.True(server.Send("Global", s => s.ExecuteCommand(new UnlockTemplate { Target = template })).IsSuccess);
            Assert.True(edit(other).IsSuccess);
        }
    }
}
