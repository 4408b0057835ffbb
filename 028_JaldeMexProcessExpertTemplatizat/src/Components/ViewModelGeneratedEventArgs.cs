/*
 * Event delegate whose sender is typed as ObservableViewModelBase instead of object.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public delegate void ViewModelGeneratedEventHandler(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e);
}
