/*
 * Role B side of the null interface. Each instance creates its own NullInterface and replaces the
 * description with RTNS Interface.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Core.Enums;

    public class NullInterfaceRoleB : Role
    {
        public NullInterfaceRoleB(string identifier)
            : base(identifier)
        {
            Interface = new NullInterface();
            Description = "RTNS Interface";
        }

        public override uint Cardinality
        {
            get
            {
                // int.MaxValue converts implicitly to uint, so the cardinality is 2147483647.
                return int.MaxValue;
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1065:DoNotExplicitlyRaiseExceptions",
            Justification = "Reviewed. Suppression is ok here.")]
        public override long RoleId
        {
            // Reading RoleId always throws NotImplementedException.
            get { throw new NotImplementedException(); }
        }

        public override string RoleIdentifier
        {
            get
            {
                // The identifier is the enum member name, "RoleB".
                return RoleType.RoleB.ToString();
            }
        }

        public override RoleType RoleType
        {
            get
            {
                return RoleType.RoleB;
            }
        }
    }
}
