/*
 * A DockPanel with an output area and a command TextBox, serving commands as their IReader and
 * IWriter. Pressing Enter either hands the line to a command that is waiting in Read, through the
 * answers queue, or runs it as a new command on a thread-pool task. Read blocks the command's own
 * thread on answers.Take until the UI thread adds a line. All output is marshalled to the UI
 * thread through OnUi, and the reading flags are volatile because the UI thread and the command
 * threads share them.
 */
namespace JaldeMex.ProcessExpert.Dashboard
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands;

    /// <summary>
    /// The console's terminal: the output above, the command line below. A typed line runs as a
    /// command, Tab completes it; while a command reads, the typed line answers it instead.
    /// </summary>
    public class Terminal : DockPanel, IReader, IWriter
    {
        private readonly OutputControl output = new OutputControl();
        /// <summary>
        /// Lines are added only while a reader waits, and each is taken by exactly one Take call.
        /// </summary>
        private readonly BlockingCollection<string> answers = new BlockingCollection<string>();
        private volatile bool reading;
        private volatile bool readingPassword;

        public Terminal()
        {
            InputWindow = new TextBox { FontFamily = new System.Windows.Media.FontFamily("Consolas") };
            // The dock is set before the children are added, and output is added last. With
            // DockPanel's default LastChildFill, output then fills the space above the input box.
            SetDock(InputWindow, Dock.Bottom);
            Children.Add(InputWindow);
            Children.Add(output);
            // PreviewKeyDown tunnels, so Enter and Tab reach this handler before the TextBox acts
            // on them; otherwise Tab would move the focus away.
            InputWindow.PreviewKeyDown += OnInputKeyDown;
        }

        public TextBox InputWindow { get; private set; }

        public Func<string, string[], bool> DelegateExecuteCommand { get; set; }

        public Func<string[], string> DelegateRequestCompletion { get; set; }

        public Func<string, System.CodeDom.Compiler.CompilerResults> DelegateCompileCode { get; set; }

        public Func<System.CodeDom.Compiler.CompilerResults, bool> DelegateExecuteCode { get; set; }

        public bool DebugMode { get; set; }

        public bool MaintenanceMode { get; set; }

        /// <summary>Whether the user may type commands; reading a command's answers is always allowed.</summary>
        public bool EnableCommands { get; set; }

        public void ResetMaintenanceMode()
        {
            MaintenanceMode = false;
        }

        /// <summary>The command line is closed while a command runs, except to answer it.</summary>
        public void Busy(bool busy = true)
        {
            // For example, when busy is true but a command is reading, the box stays enabled so
            // the command can still be answered.
            OnUi(() => InputWindow.IsEnabled = !busy || reading);
        }

        public void EnsureNewLine()
        {
            OnUi(() => output.EnsureNewLine());
        }

        public void ClearAllLines()
        {
            OnUi(() => output.ClearAllLines());
        }

        public void Write(string format, params object[] arguments)
        {
            OnUi(() => output.Write(format, arguments));
        }

        public void WriteLine(string format, params object[] arguments)
        {
            OnUi(() => output.WriteLine(format, arguments));
        }

        public void WriteColor(string color, string format, params object[] arguments)
        {
            OnUi(() => output.WriteColor(color, format, arguments));
        }

        public void WriteColorLine(string color, string format, params object[] arguments)
        {
            OnUi(() => output.WriteColorLine(color, format, arguments));
        }

        public string ReadLine()
        {
            return Read(false);
        }

        public string ReadPassword()
        {
            return Read(true);
        }

        public string[] ReadStrings()
        {
            var line = ReadLine();
            // An empty answer yields an empty array rather than null.
            return line == null ? null : Split(line);
        }

        private static string[] Split(string line)
        {
            return line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Waits for the user's next line; called by a command running off the UI thread.
        /// </summary>
        private string Read(bool password)
        {
            // Both flags are set before the box is enabled, so the Enter handler already sees
            // reading as true, and the masking choice, when the answer arrives.
            readingPassword = password;
            reading = true;
            OnUi(() =>
            {
                InputWindow.IsEnabled = true;
                InputWindow.Focus();
            });
            try
            {
                // Take blocks the calling thread. If Read ran on the UI thread, Take would wait
                // forever, because the Enter handler that supplies the line also runs there.
                return answers.Take();
            }
            finally
            {
                // The finally block resets the flags even if Take throws, so later Enter presses
                // run as commands again.
                reading = false;
                readingPassword = false;
            }
        }

        private void OnInputKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                e.Handled = true;
                var line = InputWindow.Text;
                InputWindow.Clear();
                if (reading)
                {
                    // A password is echoed as one asterisk per character. The handler already runs
                    // on the UI thread, so it writes to output directly.
                    output.WriteLine(readingPassword ? new string('*', line.Length) : line);
                    answers.Add(line);
                    return;
                }

                var words = Split(line);
                if (EnableCommands && words.Length > 0 && DelegateExecuteCommand != null)
                {
                    var run = DelegateExecuteCommand;
                    // The delegate is copied so that a later reassignment cannot affect this run.
                    // The task keeps the UI responsive, lets the command block in Read, and
                    // discards the command's result.
                    System.Threading.Tasks.Task.Factory.StartNew(() => run(line, words));
                }
            }
            else if (e.Key == Key.Tab && !reading)
            {
                e.Handled = true;
                // For example, the text "sh" becomes the words ["sh"]. A non-null completion
                // replaces the whole line, and the caret moves to its end.
                var completed = DelegateRequestCompletion?.Invoke(Split(InputWindow.Text));
                if (completed != null)
                {
                    InputWindow.Text = completed;
                    InputWindow.CaretIndex = completed.Length;
                }
            }
        }

        private void OnUi(Action action)
        {
            // On the UI thread the action runs inline. Otherwise Invoke runs it synchronously, so
            // writes keep their order and the caller waits until each one is done.
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }
    }
}
