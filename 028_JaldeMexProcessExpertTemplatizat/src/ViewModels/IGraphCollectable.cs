/*
 * The generic Collect method returns an enumerable of the requested type T.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IGraphCollectable
    {
        IEnumerable<T> Collect<T>();
    }
}
