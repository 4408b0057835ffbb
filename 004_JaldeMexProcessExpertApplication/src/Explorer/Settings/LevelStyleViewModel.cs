/*
 * Wraps one PhysicalModelLevel as a clickable style choice. A mouse command marks it selected and
 * raises LevelStyleSelected. If the view has just asked it for contextual help, that click is used
 * up without selecting anything.
 */
using System;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Settings
{
    public  class LevelStyleViewModel:ObservableViewModelBase, IContextualHelpProvider
    {
        #region Fields

        private bool isselected;
        /// <summary>
        /// Set by GetHelpContext and cleared by the next command invocation; it is what keeps a
        /// help click from counting as a selection.
        /// </summary>
        private bool isContextualHelpMode;

        #endregion

        #region Constructor

        public LevelStyleViewModel(PhysicalModelLevel physicalModelLevel)
        {
            PhysicalModelLevel = physicalModelLevel;
            LevelStyleSelectedCommand = new RelayCommand<MouseButtonEventArgs>(LevelStyleSelectedCommandHandler);
        }

        #endregion


        #region Properties
        public PhysicalModelLevel PhysicalModelLevel { get; set; }

        public bool IsSelected
        {
            get { return isselected; }
            set 
            {
                // The change notification is raised only on a real change, so setting true twice
                // notifies once.
                if (isselected != value)
                {
                    isselected = value;
                    RaiseViewModelPropertyChanged(() => IsSelected);
                }
            }
        }

        public RelayCommand<MouseButtonEventArgs> LevelStyleSelectedCommand
        { 
            get; 
            set;
        }

        #endregion

        #region Event    
        /// <summary>
        /// An event occur when image is selected for Level style
        /// </summary>
        public event EventHandler LevelStyleSelected;

        #endregion

        #region Method(s)

        private void LevelStyleSelectedCommandHandler(MouseButtonEventArgs obj)
        {
            // Example: GetHelpContext is called and then the command fires, so the flag is reset
            // and nothing is selected; the next click selects as usual.
            if (isContextualHelpMode)
            {
                isContextualHelpMode = false;
                return;
            }

            // Selection is only ever set to true here; clearing it is left to whoever else sets
            // IsSelected.
            IsSelected = true;
            OnIsLevelStleSelected();
        }

        private void OnIsLevelStleSelected()
        {
            // The event is passed by reference to the shared extension, which raises it with this
            // instance as sender.
            new EventArgs().RaiseEventWithEventArgs(this, ref this.LevelStyleSelected);
        }

        /// <summary>
        /// Get help context for UI element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="invokeContext"></param>
        /// <returns></returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Arms the one-shot skip in LevelStyleSelectedCommandHandler before returning the
            // fixed help key.
            isContextualHelpMode = true;
            return new HelpContext("AE.LayoutSettingsPane");
        }

        /// <summary>
        /// Can handle
        /// </summary>
        /// <param name="item"></param>
        /// <param name="invokeContext"></param>
        /// <returns></returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        #endregion
    }
}
