using System.Windows;

namespace JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors
{
    /// <summary>
    /// Runs the command set on an element when a key goes down on it.
    /// </summary>
    public static class UiElementKeyDownCommandBehavior
    {
        public static readonly DependencyProperty UiElementKeyDownCommand = EventBehaviorFactory.CreateCommandExecutionEventBehavior(UIElement.KeyDownEvent, "UiElementKeyDownCommand", typeof(UiElementKeyDownCommandBehavior));
    }
}
