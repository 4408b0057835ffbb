using System;
using System.Windows.Controls;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.Dashboard
{
    /// <summary>
    /// Command element necessary for use of TabListItems with HelpButtons
    /// </summary>
    public class TabListItemCommand : ICommand
    {
        private readonly TabControl theTabControl;
        /// <summary>
        /// Held weakly so a menu entry does not keep a closed tab alive. If the tab has been
        /// collected, Execute sets SelectedItem to null.
        /// </summary>
        private readonly WeakReference theTabItem;

        /// <summary>
        ///   A specific name assigned to this command
        /// </summary>
        public string Name { get; set; }

        public string ToolTip { get; set; }

        public bool IsDefault { get; set; }

        public TabListItemCommand(TabControl tabControl, TabItem tabItem, string itemName)
        {
            theTabControl = tabControl;
            this.theTabItem = new WeakReference(tabItem);
            Name = itemName;
            // The tooltip is captured as text once. Later tooltip changes on the tab do not reach
            // this entry.
            ToolTip = tabItem.ToolTip == null ? null : tabItem.ToolTip.ToString();
            IsDefault = false;
        }

        public bool CanExecute(object parameter)
        {
            // Entries are always enabled, whatever the state of the tab they point to.
            return true;
        }

        public void Execute(object parameter)
        {
            theTabControl.SelectedItem = theTabItem.Target;

            //   Have to set IsSelected to true due to a WPF Menu bug. When theTabControl gets focus through the keyboard, IsSelected
            //   is set to true. But when it is selected with the mouse, it is not set to true but instead should be expected to already
            //   be true, but it is still set to false.
            if (theTabControl.SelectedItem is TabItem tabItem)
            {
                tabItem.IsSelected = true;
            }
        }

        public event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged()
        {
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
