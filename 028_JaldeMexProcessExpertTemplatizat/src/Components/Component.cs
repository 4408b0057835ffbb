/*
 * Base view model for templatization components that keeps the PackageContext, takes its view
 * frame from the context's global context, and runs the OnInitialize hook.
 */
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.Application.Customize;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.Customize;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public abstract class Component : ViewModelBase
    {
        public PackageContext Context { get; private set; }

        /// <summary>
        /// context must not be null, since it is read before the body runs; OnInitialize runs here,
        /// before any derived constructor body.
        /// </summary>
        protected Component(object model,PackageContext context)
            :base(model,context.GlobalContext.ViewFrame)
        {
            Context = context;
            Initialize();
        }

        private void Initialize()
        {
            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }
    }
}
