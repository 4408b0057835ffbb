/*
 * Raises Disposed with an object argument through a standard Action delegate.
 */
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IInspectorEditor
    {
        event Action<object> Disposed;
    }
}
