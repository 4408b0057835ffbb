// What a console command writes, reads and asks the user.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands
{
    public enum Question
    {
        YesNo,
        OkCancel,
        YesCancelNo
    }

    public enum Answer
    {
        Yes,
        No,
        Ok,
        Cancel
    }

    public abstract partial class Command
    {
        private IReader reader;

        /// <summary>Where the command reads the user's input; the console may set it.</summary>
        public IReader Reader
        {
            // Created on first read over standard input when nothing was set; a value set later
            // replaces it for every following read.
            get { return this.reader ?? (this.reader = new ConsoleReader(System.Console.In)); }
            set { this.reader = value; }
        }

        protected void WriteLine(string format, params object[] arguments)
        {
            this.Writer.WriteLine(format, arguments);
        }

        protected void Write(string format, params object[] arguments)
        {
            this.Writer.Write(format, arguments);
        }

        /// <summary>
        /// Asks until one of the answers the question allows is typed (its first letter will do).
        /// </summary>
        protected Answer Ask(string question, Question kind)
        {
            // This order is both the order shown in the prompt and the order of matching; for
            // example, YesCancelNo shows (Yes/Cancel/No).
            var allowed = kind == Question.YesNo ? new[] { Answer.Yes, Answer.No }
                : kind == Question.OkCancel ? new[] { Answer.Ok, Answer.Cancel }
                : new[] { Answer.Yes, Answer.Cancel, Answer.No };
            while (true)
            {
                this.Write("{0} ({1}) ", question, string.Join("/", Array.ConvertAll(allowed, a => a.ToString())));
                string typed = this.Reader.ReadLine();
                if (typed == null)
                {
                    // End of input ends the loop with the negative answer: No for YesNo, Cancel
                    // for the other kinds, so a closed input cannot keep it asking forever.
                    return kind == Question.YesNo ? Answer.No : Answer.Cancel;
                }

                typed = typed.Trim();
                foreach (var answer in allowed)
                {
                    // Typed text must be a non-empty, case-insensitive prefix of the answer's
                    // name. For OkCancel, "o" or "OK" gives Ok and "c" gives Cancel. Blank text,
                    // or text such as "maybe", matches nothing and the prompt repeats. No two
                    // answers share a first letter, so one letter is never ambiguous.
                    if (typed.Length > 0 && answer.ToString().StartsWith(typed, StringComparison.OrdinalIgnoreCase))
                    {
                        return answer;
                    }
                }
            }
        }
    }

    public partial class ConsoleWriter
    {
        public void Write(string format, params object[] arguments)
        {
            // Without arguments the format is written as-is, so literal braces never reach
            // string.Format and cannot throw a FormatException; with arguments it is formatted in
            // the current culture.
            this.output.Write(arguments.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, arguments));
        }
    }

    public partial class HelpInfo
    {
        /// <summary>
        /// Each call passes a new empty list, so instances never share one.
        /// </summary>
        public HelpInfo(string description)
            : this(description, new List<string>())
        {
        }
    }

    /// <summary>Reads the user's lines; a password is read without echo from a real console.</summary>
    public partial class ConsoleReader : IReader
    {
        private readonly TextReader input;

        public ConsoleReader(TextReader input)
        {
            this.input = input;
        }

        public string ReadLine()
        {
            return this.input.ReadLine();
        }

        public string ReadPassword()
        {
            // Console.ReadKey needs a real, unredirected keyboard, so any other reader, or
            // redirected standard input, falls back to reading a whole echoed line.
            if (this.input != System.Console.In || System.Console.IsInputRedirected)
            {
                return this.input.ReadLine();
            }

            var password = new StringBuilder();
            // ReadKey(true) does not echo the key; the loop ends at Enter, which is never added.
            for (var key = System.Console.ReadKey(true); key.Key != ConsoleKey.Enter; key = System.Console.ReadKey(true))
            {
                // Backspace drops the last character if there is one, and keys without a
                // character, such as arrows, are skipped: typing a, b, Backspace, c yields "ac".
                if (key.Key == ConsoleKey.Backspace)
                {
                    if (password.Length > 0)
                    {
                        password.Length--;
                    }
                }
                else if (key.KeyChar != '\0')
                {
                    password.Append(key.KeyChar);
                }
            }

            // Ends the line on screen, since the unechoed Enter did not move the cursor.
            System.Console.WriteLine();
            return password.ToString();
        }
    }
}
