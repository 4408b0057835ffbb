namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

    /// <summary>
    /// Represents a visual window which displays an information status.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class represents a window which shall be temporary popup once to show the status.
    /// </para>
    /// <para>
    /// The window can then be updated by calling the <see cref="InformationStatus.Status"/> method.<br />
    /// The window is removed by calling the <see cref="InformationStatus.Remove"/> method.
    /// </para>
    /// </remarks>
    public partial class InformationStatus : Window
    {
        #region Static fields and constants

        /// <summary>
        /// Represents the window instance being displayed.
        /// </summary>
        private static InformationStatus window;

        /// <summary>
        /// Represents the STA thread that the window would run.
        /// </summary>
        private static Thread windowThread;

        /// <summary>
        /// Represents whether the window has become visible or not.
        /// </summary>
        private static bool visible;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="InformationStatus"/> class.
        /// </summary>
        public InformationStatus()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Display a read only banner.
        /// </summary>
        internal static void Display()
        {
            // Thread
            windowThread = new Thread(ThreadDisplay);

            // handle asynchronous
            windowThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            // The STA apartment is required for WPF windows. As a background thread, it does not
            // keep the process alive at exit.
            windowThread.Name = "ClosingThread";
            windowThread.SetApartmentState(ApartmentState.STA);

            // Tag as background to kill appropriately
            windowThread.IsBackground = true;
            windowThread.Start();
            // Blocks the caller until the window is shown, polling every 100 ms, so Status and
            // Remove called right afterwards can find the window.
            while (!visible)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Display method for the window.
        /// </summary>
        private static void ThreadDisplay()
        {
            // The window lives on its own thread and dispatcher, so it keeps redrawing while the
            // main UI thread is busy.
            window = new InformationStatus { Topmost = true };

            // handle close
            window.Closed += (s, e) =>
                window.Dispatcher.InvokeShutdown();

            // show
            window.Show();

            // Set only after Show returns, so a caller waiting in Display never gets back before a
            // window exists.
            visible = true;

            // start dispatcher
            Dispatcher.Run();
        }

        /// <summary>
        /// Remove the window.
        /// </summary>
        internal static void Remove()
        {
            // Calling Remove when nothing is displayed, or a second time, does nothing.
            if (!visible)
            {
                return;
            }

            if (window == null)
            {
                windowThread.Abort();
            }
            else
            {
                // Close must run on the window's own thread; Invoke waits until the close has
                // completed.
                window.Dispatcher.Invoke(
                    new Action(
                        () =>
                        {
                            window.Close();
                        }));
            }

            visible = false;
        }

        /// <summary>
        /// Update the status message.
        /// </summary>
        /// <param name="message">Status message.</param>
        internal static void Status(string message)
        {
            if (window == null)
            {
                return;
            }

            // The text is changed on the window's thread, because WPF elements may only be touched
            // by the thread that created them.
            window.Dispatcher.Invoke(new Action(() =>
            {
                window.Message.Text = message;
            }));
        }

        #endregion Methods
    }
}
