/*
 * Main window frame of the shell. It takes its view model at Initialize, binds to it as the data
 * context and answers frame ownership through it. From construction until it closes, it listens to
 * the static status message sink and shows each message in its status text.
 */
using System;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.EngineeringClient
{
    /// <summary>
    /// The shell's main window: shows the view model's default workspace and the status messages.
    /// </summary>
    public partial class MainWindow : IMainViewFrame
    {
        public MainWindow()
        {
            this.InitializeComponent();
            StatusMessageSink.UpdateStatusMessage += this.OnStatusMessage;
            // Unsubscribing on close keeps the static event from holding on to a closed window and
            // updating it.
            this.Closed += (s, e) => StatusMessageSink.UpdateStatusMessage -= this.OnStatusMessage;
        }

        public IMainViewFrameViewModel ViewModel { get; private set; }

        public Window Window
        {
            get { return this; }
        }

        public bool IsFullScreen { get; set; }

        public bool OwnsFrame(Guid frameId)
        {
            // Always false before Initialize, since there is no view model to ask.
            return this.ViewModel != null && this.ViewModel.OwnsFrame(frameId);
        }

        public void Initialize(IMainViewFrameViewModel viewModel)
        {
            this.ViewModel = viewModel;
            this.DataContext = viewModel;
        }

        public void ActivateThis()
        {
            this.Activate();
        }

        public void SetWorkspaceVisibility()
        {
            this.Visibility = Visibility.Visible;
        }

        private void OnStatusMessage(string message)
        {
            // The update is queued on the window's dispatcher, so a message raised on any thread
            // reaches the text block on the window's own thread.
            this.Dispatcher.BeginInvoke((Action)(() => this.StatusText.Text = message));
        }
    }
}
