/*
 * Each call builds one ExecuteCommandOnRoutedEvent for a routed event and registers an ICommand
 * attached property whose change callback is bound to that instance. Setting the property on a
 * UIElement subscribes the instance's handler to the event. The handler reads the command back
 * from the element it is attached to and runs it with the RoutedEventArgs as the parameter.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors
{
    /// <summary>
    /// Makes attached properties that run a command when a routed event reaches the element the
    /// command is set on (the event's arguments are the command's parameter).
    /// </summary>
    public static class EventBehaviorFactory
    {
        public static DependencyProperty CreateCommandExecutionEventBehavior(RoutedEvent routedEvent, string propertyName, Type ownerType)
        {
            var behavior = new ExecuteCommandOnRoutedEvent(routedEvent);
            // Property is assigned after registration because the callback instance must exist
            // before RegisterAttached, and OnEvent needs the registered property to look the
            // command up.
            behavior.Property = DependencyProperty.RegisterAttached(propertyName, typeof(ICommand), ownerType, new PropertyMetadata(null, behavior.OnCommandChanged));
            return behavior.Property;
        }

        private sealed class ExecuteCommandOnRoutedEvent
        {
            private readonly RoutedEvent routedEvent;

            public ExecuteCommandOnRoutedEvent(RoutedEvent routedEvent)
            {
                this.routedEvent = routedEvent;
            }

            public DependencyProperty Property { get; set; }

            public void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                var element = d as UIElement;
                if (element == null)
                {
                    return;
                }

                // Removing first keeps one handler per element however often the command changes;
                // RemoveHandler matches by target and method, so a new delegate still finds the
                // old one. Setting null leaves no handler.
                element.RemoveHandler(this.routedEvent, new RoutedEventHandler(this.OnEvent));
                if (e.NewValue != null)
                {
                    element.AddHandler(this.routedEvent, new RoutedEventHandler(this.OnEvent));
                }
            }

            private void OnEvent(object sender, RoutedEventArgs e)
            {
                // sender is the element the handler was added to, not the event's source, so the
                // command set on that element also runs for events bubbling up from its children.
                var command = ((DependencyObject)sender).GetValue(this.Property) as ICommand;
                if (command != null && command.CanExecute(e))
                {
                    command.Execute(e);
                }
            }
        }
    }
}
