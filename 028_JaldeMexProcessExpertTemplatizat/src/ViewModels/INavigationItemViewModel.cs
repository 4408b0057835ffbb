using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// An item a navigation keeps for going back and forth between its views; the navigation
    /// disposes of such items when it is cleaned up.
    /// </summary>
    public interface INavigationItemViewModel : IDisposable
    {
    }
}
