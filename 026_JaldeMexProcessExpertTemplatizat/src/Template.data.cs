// An include of a template that is not an interface: no side (role) to choose.
namespace JaldeMex.ProcessExpert.Templatization
{
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;

    public abstract partial class Template
    {
        public Block CreateInclude(BaseTemplate baseTemplate, string identifier, Position position)
        {
            return this.CreateInclude(baseTemplate, identifier, position, default(RoleType));
        }
    }
}
