/*
 * A pluggable view model builder: IsSupported and HasKnownBase test a model type, and
 * CreateViewModel builds from model, frame, UI context and state.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;

    public interface IViewModelFactoryExtension : IDisposable
    {
        object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo);
        bool HasKnownBase(Type modelObjType);
        bool IsSupported(Type modelObjType);
    }
}
