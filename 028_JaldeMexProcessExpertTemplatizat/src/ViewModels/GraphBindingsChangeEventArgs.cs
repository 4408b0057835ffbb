namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;

    /// <summary>
    /// Event args used to notify a change in the bindings between elements.
    /// </summary>
    /// <see cref="BaseTemplateEditor"/>
    public class GraphBindingsChangeEventArgs : EventArgs
    {
    }
}
