/*
 * A control whose template toggle button named PartButton opens a newly built context menu below
 * itself on each click. The menu's items bind once to MainMenuCommands on the DataContext current
 * at the click, so later changes to that list do not reach an open menu. MenuClosed runs both when
 * the menu closes and at the start of each click; it unhooks and closes the menu, drops it, and
 * unchecks the button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class MenuButton : Control
    {
        private ToggleButton menuButton;
        private ContextMenu menu;

        private void RegisterButton(ToggleButton sender)
        {
            menuButton = sender;
            menuButton.Click += MenuButtonClick;
        }

        void MenuButtonClick(object sender, RoutedEventArgs e)
        {
            if (menuButton == null) return;

            // Called with nulls to close any menu left from an earlier click before a new one
            // replaces it.
            MenuClosed(null, null);

            menu = new ContextMenu
                       {
                           PlacementTarget = menuButton,
                           Placement = PlacementMode.Bottom,
                           Tag = "Menu"
                       };
            menu.SetBinding(ContextMenu.ItemsSourceProperty, new Binding("MainMenuCommands") { Source = DataContext, Mode = BindingMode.OneTime });
            menu.Closed += MenuClosed;
            menuButton.ContextMenu = menu;
            menuButton.ContextMenu.IsOpen = true;
            menuButton.IsChecked = true;
        }

        private void MenuClosed(object sender, RoutedEventArgs e)
        {
            if (menu == null) return;
            // Unhooking before setting IsOpen to false keeps that close from calling this method
            // again.
            menu.Closed -= MenuClosed;
            menu.IsOpen = false;
            menu = null;
            menuButton.IsChecked = false;
        }
        
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ToggleButton button = Template.FindName("PartButton", this) as ToggleButton;

            if (button == null) return;
            RegisterButton(button);
        }
    }
}
