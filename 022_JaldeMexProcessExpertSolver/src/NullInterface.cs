/*
 * Placeholder interface with fixed metadata: identifier NullInterface, description Null Interface,
 * version 1.0.0 and type Unknown.
 */
namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Core.Enums;

    /// <summary>
    /// Implementation of the IInterface that corresponds to the RTNS Interface
    /// </summary>
    public class NullInterface : Interface
    {
        public override string TemplateDescription
        {
            get
            {
                return "Null Interface";
            }
        }

        [SuppressMessage(
            "Microsoft.Design",
            "CA1065:DoNotExplicitlyRaiseExceptions",
            Justification = "Reviewed. Suppression is ok here.")]
        public override long TemplateId
        {
            // Reading TemplateId always throws NotImplementedException, so any code that looks up
            // templates by id must not reach this one.
            get { throw new NotImplementedException(); }
        }

        public override string TemplateIdentifier
        {
            get
            {
                return "NullInterface";
            }
        }

        public override string TemplateType
        {
            get
            {
                // Returns the runtime type name, so a subclass reports its own name rather than
                // NullInterface.
                return GetType().Name;
            }
        }

        public override string TemplateVersion
        {
            get
            {
                return "1.0.0";
            }
        }

        public override InterfaceType Type
        {
            get
            {
                return InterfaceType.Unknown;
            }
        }

        protected override Dictionary<Parameter, Parameter> BuildDependency(Role roleA, Role roleB)
        {
            // A new empty map on every call: joining two roles through this interface pairs no
            // parameters.
            return new Dictionary<Parameter, Parameter>();
        }
    }
}
