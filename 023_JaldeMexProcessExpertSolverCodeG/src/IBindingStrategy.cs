using System.Collections.Generic;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// Defines the next step after a successful evaluation has been made. Defines interface that allows you to know what classes to look for within the same namespace
    /// </summary>
    public interface IBindingStrategy
    {
        /// <summary>
        /// Gets or sets the template.
        /// </summary>
        Template Template
        {
            // The template this strategy works on.
            get;
            set;
        }

        /// <summary>
        /// Support matching Function Block types
        /// Template entities have this information. We don't need to know it here.
        /// </summary>
        /// <param name="libraryTemplate">Function Block Template</param>
        /// <returns>True, if the  Function Block is in terms of binding and connecting it supported.</returns>
        bool SupportsTemplate(Template libraryTemplate);

        /// <summary>
        /// Gets the binding source key.
        /// </summary>
        /// <param name="variableDeclarationMapping">The variable declaration mapping.</param>
        /// <param name="binding">The binding.</param>
        /// <param name="sourceOwnerVariableName">Name of the source owner variable.</param>
        /// <param name="sourcePath">The source path.</param>
        /// <returns>Value representing Key</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", Justification = "Its ok here")] 
        long GetBindingSourceKey(IDictionary<long, string> variableDeclarationMapping, JaldeMex.ProcessExpert.Templatization.Binding binding, ref string sourceOwnerVariableName, ref string sourcePath);
    }
}
