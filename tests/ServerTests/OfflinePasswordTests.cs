/*
 * Exercises the offline password commands on a system created through the console, sending them to
 * the server fixture and reading the system's stored hash straight from the global database. In
 * the first test the password is set while nothing carries it. In the second, a hash is stored
 * directly and then cleared with a blank old password.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Commands;
using JaldeMex.ProcessExpert.Systems.Queries;
using Xunit;

namespace JaldeMex.ProcessExpert.Tests
{
    public class OfflinePasswordTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public OfflinePasswordTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// The password is set on the controllers' files by the controller system's extension; with
        /// none here to carry it, the system keeps no password and refuses the new one as wrong.
        /// </summary>
        [Fact]
        public void AnOfflinePasswordNoExtensionCarriesIsNotKeptAndIsRefusedAsWrong()
        {
            // The console's reply ends with the created system's name after a colon, e.g. "…:
            // Name" yields "Name".
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name);

            // Every question the server asks during the command gets a confirming reply.
            var set = ApplicationTests.SendAnswering(server, system.Namespace, r => new Core.Feedbacks.GetManageOfflinePasswordConfimationReply { IsConfirmed = true },
                s => s.ExecuteCommand(new ManageSystemOfflineSecurityPassword { Target = system, NewPassword = "Secret#1", ConfirmedPassword = "Secret#1" }));
            // The new password itself passes validation.
            Assert.False(((ManageSystemOfflinePasswordResult)set).IsNewPasswordInValid);

            var verified = (ResultValue<bool>)server.Send(system.Namespace, s => s.ExecuteCommand(new VerifySystemOfflinePassword { Target = system, Password = "Secret#1" }));
            // Yet verifying that same password fails.
            Assert.False(verified.Result);
            Assert.Equal("Wrong password", verified.ReasonForFailure);
            // The hash stays null, so nothing was kept.
            Assert.Null(new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name).AccessPhraseHash);
        }

        [Fact]
        public void ClearingAnOfflinePasswordThatIsSetWithABlankOldPasswordIsRefusedAsWrongAndKeepsThePassword()
        {
            var name = SystemsTests.Console("Systems", "Create").Split(':')[1].Trim();
            var hash = SecurityHelper.ComputeHash("Secret#1");
            // Stores the hash directly on the system's row, bypassing the command, so the test
            // knows for certain a password is set.
            Assert.True(ServiceHub.Instance.Run(Context.GlobalName, new ContextInfo { System = Context.GlobalName }, c => { c.DataProvider.First<PeSystem>("Identifier = ?", name).AccessPhraseHash = hash; return true; }));
            var system = new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name);

            var cleared = ApplicationTests.SendAnswering(server, system.Namespace, r => new Core.Feedbacks.GetManageOfflinePasswordConfimationReply { IsConfirmed = true },
                s => s.ExecuteCommand(new ManageSystemOfflineSecurityPassword { Target = system, IsClearPassword = true, OldPassword = "" }));

            // A blank old password does not match the stored hash, so the current password is
            // reported invalid.
            Assert.True(((ManageSystemOfflinePasswordResult)cleared).IsCurrentPasswordInValid);
            // The hash read back is the one stored above.
            Assert.Equal(hash, new Context(ServerFixture.ConnectionString, Context.GlobalName).First<PeSystem>("Identifier = ?", name).AccessPhraseHash);
        }
    }
}
