/*
 * Imports content into an object from an IFormatter, after CanImport says whether import is
 * allowed and, if not, why.
 */
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// To perform import operation on any implementer object
    /// </summary>
    public interface IImportable
    {
        bool CanImport(out string reason);

        /// <summary>
        /// importableObjectInfo defaults to null; the Import command calls this with only the
        /// formatter.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        Result Import(IFormatter formatter, ImportableObjectInfo importableObjectInfo = null);
    }
}
