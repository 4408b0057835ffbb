using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Rule Table category
    /// </summary>
    public enum RuleTableType
    {
        /// <summary>
        /// The rule is in the Element
        /// </summary>
        Element,

        /// <summary>
        /// The rule is in the Interface
        /// </summary>
        Interface,

        /// <summary>
        /// The rule is in the Element included in the Interface
        /// </summary>
        InterfaceElement,

        // Other names the parts give the template's (element) rule table.
        Functional = Element,

        Template = Element,
    }
}
