/*
 * Exports an object through an IFormatter; CanExport says whether export is allowed and, if not,
 * why.
 */
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// To perform export operation on any implementer object
    /// </summary>
    public interface IExportable
    {
        void Export(IFormatter formatter);

        bool CanExport(out string reason);
    }
}
