/*
 * Runs a modal dialog that asks for a new entity's name and reports OK or Cancel through Result.
 * OK can be clicked only while PartNameInput holds text. The close button and Escape set Result to
 * Cancel, raise the bubbling NewEntityCancel routed event, and then let the base dialog close. The
 * NewEntityCancelCommand property, built by EventBehaviorFactory from that event, is bound one way
 * to the data context's CancelNewEntityCommand.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Templatization.Contract.AdditionalConfiguration;
using JaldeMex.ProcessExpert.Utilities.MVVM.EventBehaviors;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.ViewModels;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Collections;
using JaldeMex.ProcessExpert.Templatization.Contract;
using Telerik.Windows.Controls;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Interaction logic for NewEntityDialog.xaml
    /// </summary>
    public partial class NewEntityDialog : BaseModalDialog, IModalDialogFeedback, ICommonDialog
    {
        #region Fields
        /// <summary>
        /// Starts as OK, and only the cancel paths below change it, so any other way of closing
        /// reports OK.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.OK;
        #endregion

        #region Properties
        public override MessageBoxResult Result
        {
            get
            {
                return result;
            }
        }

        private string commandheader = Strings.New;
        public string CommandHeader
        {
            get { return commandheader; }
            set { commandheader = value; }
        }

        public IList<object> AssociatedTargets { get; set; }

        #endregion


        #region Constructor / Destructor

        #region Public Constructors

        public NewEntityDialog()
        {
            this.InitializeComponent();

            this.PartNameInput.TextChanged += PartNameInputTextChanged;

            this.SetBinding(NewEntityCancelCommand, new Binding("CancelNewEntityCommand") { Mode = BindingMode.OneWay });

            // Focus and selection are deferred through the dispatcher because the text box is not
            // yet shown while the constructor runs. Selecting everything lets typing replace any
            // preset name.
            DispatchHelper.DispatcherQueueBackground(
                delegate
                {
                    this.PartNameInput.Focus();
                    this.PartNameInput.SelectAll();
                });
        }

        /// <summary>
        /// Runs on every text change. Empty text, as after deleting the last character, disables
        /// OK, while any other text, even a single space, enables it.
        /// </summary>
        private void PartNameInputTextChanged(object sender, TextChangedEventArgs e)
        {
            this.OkButton.IsEnabled = !string.IsNullOrEmpty(PartNameInput.Text);
        }
        #endregion

        /// <summary>
        /// Moving focus to OK takes it off the text box, so a binding on the text that updates on
        /// lost focus pushes the typed name to its source before OnDialogClosed runs.
        /// </summary>
        public void Invoked(MessageBoxResult result)
        {
            OkButton.Focus();
            OnDialogClosed();
        }

        /// <summary>
        /// Cancel is recorded before the event is raised and before the base close, so
        /// NewEntityCancel handlers already read Cancel.
        /// </summary>
        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.result = MessageBoxResult.Cancel;
            RaiseEvent(new RoutedEventArgs(NewEntityCancelEvent));
            base.OnCloseButtonClick(sender, e);
        }

        /// <summary>
        /// Follows the same order as the close button.
        /// </summary>
        public override void CloseOnEscapePressed()
        {
            this.result = MessageBoxResult.Cancel;
            RaiseEvent(new RoutedEventArgs(NewEntityCancelEvent));
            base.CloseOnEscapePressed();
        }

        /// <summary>
        /// Only records Cancel and raises no NewEntityCancel event.
        /// </summary>
        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            this.result = MessageBoxResult.Cancel;
        }
        #endregion

        #region Events

        #region New entity cancel event handling
        /// <summary>
        /// Defines the routed event to be firred by the dialog
        /// </summary>
        public static readonly RoutedEvent NewEntityCancelEvent = EventManager.RegisterRoutedEvent(
            "NewEntityCancel", RoutingStrategy.Bubble, typeof(RoutedEvent), typeof(NewEntityDialog));

        public event RoutedEventHandler NewEntityCancel
        {
            add
            {
                AddHandler(NewEntityCancelEvent, value);
            }
            remove
            {
                RemoveHandler(NewEntityCancelEvent, value);
            }
        }

        /// <summary>
        /// Identifies the NewEntityCancelCommand dependency property
        /// </summary>
        public static readonly DependencyProperty NewEntityCancelCommand
            = EventBehaviorFactory.CreateCommandExecutionEventBehavior(
                NewEntityCancelEvent, "NewEntityCancelCommand", typeof(NewEntityDialog));
        #endregion
        #endregion        
    }
}
