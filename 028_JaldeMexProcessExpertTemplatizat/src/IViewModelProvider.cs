/*
 * Extension contract for view model plug-ins: one method says whether a ViewModelInfo can be built
 * for a sender, TemplatizationContext and extra parameters, and the other builds it; providers are
 * also disposable.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public interface IViewModelProvider : IClientExtension, IDisposable
    {
        bool CanProvideViewModel(object sender, TemplatizationContext context, params object[] parameters);

        ViewModelInfo GetViewModelContextInfo(object sender, TemplatizationContext context, params object[] parameters);
    }
}
