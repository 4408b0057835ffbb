using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// The content of a modal dialog: it carries the dialog's title, icon and result, and closes
    /// the window that hosts it.
    /// </summary>
    public partial class BaseModalDialog : UserControl, IModalDialog
    {
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            "Title", typeof(string), typeof(BaseModalDialog), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IconPathProperty = DependencyProperty.Register(
            "IconPath", typeof(UIElement), typeof(BaseModalDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty TitleIconVisibilityProperty = DependencyProperty.Register(
            "TitleIconVisibility", typeof(Visibility), typeof(BaseModalDialog), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty MaximizeButtonVisibilityProperty = DependencyProperty.Register(
            "MaximizeButtonVisibility", typeof(Visibility), typeof(BaseModalDialog), new PropertyMetadata(Visibility.Collapsed));

        public static readonly DependencyProperty ContextualHelpButtonVisibilityProperty = DependencyProperty.Register(
            "ContextualHelpButtonVisibility", typeof(Visibility), typeof(BaseModalDialog), new PropertyMetadata(Visibility.Collapsed));

        private bool closed;

        public BaseModalDialog()
        {
            this.Result = MessageBoxResult.None;
            this.ResizeMode = ResizeMode.NoResize;
        }

        /// <summary>
        /// Raised once the dialog has closed and its result is set.
        /// </summary>
        public event EventHandler Closed;

        public ModalDialogBlockingMode BlockingMode { get; set; }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public UIElement IconPath
        {
            get { return (UIElement)GetValue(IconPathProperty); }
            set { SetValue(IconPathProperty, value); }
        }

        public Visibility TitleIconVisibility
        {
            get { return (Visibility)GetValue(TitleIconVisibilityProperty); }
            set { SetValue(TitleIconVisibilityProperty, value); }
        }

        public Visibility MaximizeButtonVisibility
        {
            get { return (Visibility)GetValue(MaximizeButtonVisibilityProperty); }
            set { SetValue(MaximizeButtonVisibilityProperty, value); }
        }

        public Visibility ContextualHelpButtonVisibility
        {
            get { return (Visibility)GetValue(ContextualHelpButtonVisibilityProperty); }
            set { SetValue(ContextualHelpButtonVisibilityProperty, value); }
        }

        public virtual MessageBoxResult Result { get; set; }

        public Window OwnerWindow { get; set; }

        /// <summary>
        /// When set, closing keeps the result as it is instead of answering No.
        /// </summary>
        public bool CloseDialog { get; set; }

        public bool IsWindowMode { get; set; }

        public ResizeMode ResizeMode { get; set; }

        public double MinDialogWidth
        {
            get { return this.MinWidth; }
        }

        public double MinDialogHeight
        {
            get { return this.MinHeight; }
        }

        /// <summary>
        /// Closes the dialog; without a result it answers No to its caller.
        /// </summary>
        public void Close()
        {
            if (!this.CloseDialog && this.Result == MessageBoxResult.None)
            {
                this.Result = MessageBoxResult.No;
            }

            this.OnDialogClosed();
        }

        /// <summary>
        /// Escape cancels the dialog.
        /// </summary>
        public virtual void CloseOnEscapePressed()
        {
            this.Result = MessageBoxResult.Cancel;
            this.OnDialogClosed();
        }

        /// <summary>
        /// Closes the hosting window (once) and raises <see cref="Closed"/>.
        /// </summary>
        protected virtual void OnDialogClosed()
        {
            if (this.closed)
            {
                return;
            }

            this.closed = true;
            var window = Window.GetWindow(this);
            if (window != null && window.IsLoaded)
            {
                window.Close();
            }

            this.Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The title bar's close button behaves as Escape.
        /// </summary>
        protected virtual void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.CloseOnEscapePressed();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape && !e.Handled)
            {
                e.Handled = true;
                this.CloseOnEscapePressed();
            }

            base.OnPreviewKeyDown(e);
        }
    }

    /// <summary>
    /// A dialog shown for a command: its header and the targets it acts on.
    /// </summary>
    public interface ICommonDialog : JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox.IModalDialog
    {
        string CommandHeader { get; }

        IList<object> AssociatedTargets { get; }
    }
}
