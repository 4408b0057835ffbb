// Which console users may run a console command.
using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands
{
    [Flags]
    public enum TerminalUserRoles
    {
        None = 0,
        User = 1,
        Operator = 2,
        Maintenance = 4,
        Support = 8,
        Engineering = 16,
        Service = 32,
        ServiceEngineer = 64,
        Administrator = 128,
        Developer = 256,
        All = User | Operator | Maintenance | Support | Engineering | Service | ServiceEngineer | Administrator | Developer,
        AllRoles = All
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public sealed class KernelCommandPermissionAttribute : Attribute
    {
        public TerminalUserRoles Allow { get; set; }

        public TerminalUserRoles Deny { get; set; }

        /// <summary>
        /// Whether a user of the given role may run the command.
        /// </summary>
        public bool Allows(TerminalUserRoles role)
        {
            return (this.Allow & role) != TerminalUserRoles.None;
        }
    }
}
