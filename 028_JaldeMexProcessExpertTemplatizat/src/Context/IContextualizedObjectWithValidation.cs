/*
 * Contextualized object that validates a command Result against a named property and can purge by
 * property name.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    public interface IContextualizedObjectWithValidation : IContextualizedObject
    {
        void Validate(Result commandResult, string propertyName);

        void Purge(string propertyName);
    }
}
