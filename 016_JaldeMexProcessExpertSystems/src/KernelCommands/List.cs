/*
 * Console command that prints, for every stored PeSystem, its identifier, its cache namespace and
 * the database directory the data provider maps that namespace to, with an empty line after each
 * system.
 */
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;
using JaldeMex.ProcessExpert.Systems;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Systems.KernelCommands
{
    /// <summary>
    /// Among the system commands here, only this one carries a permission attribute, allowing the
    /// User terminal role.
    /// </summary>
    [KernelCommandPermission(Allow = TerminalUserRoles.User)]
    [Export(typeof(Command))]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type List.")]
    public class List : Command
    {
        public override bool Execute(string[] args)
        {
            foreach (var system in SvcExecutionContext.Current.DataProvider.All<PeSystem>())
            {
                WriteLine("System's name: {0}", system.Identifier);
                WriteLine(" |---> Cache namespace    : {0}", system.Namespace);
                // The path is resolved from the system's namespace each time, so two systems
                // sharing a namespace print the same path.
                WriteLine(" |---> Cache database path: {0}", SvcExecutionContext.Current.DataProvider.Directory(system.Namespace));
                WriteLine(string.Empty);
            }
            return true;
        }

        public override Prerequisite Condition
        {
            get { return Prerequisite.Online; }
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("List all existing systems");
        }
    }
}
