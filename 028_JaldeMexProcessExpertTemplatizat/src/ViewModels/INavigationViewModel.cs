/*
 * Disposable navigation with home, back and forward operations, each paired with a can-check. It
 * also exposes description text for back and forward, an AllowHome check and the owning
 * BaseTemplate.
 */
using System;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface INavigationViewModel : IDisposable
    {
        BaseTemplate Owner { get; }
        bool AllowHome();

        bool CanHome();

        void Home();

        string GetBackInformation();
        bool CanBack();

        void Back();

        string GetForwardInformation();

        bool CanForward();

        void Forward();
    }
}
