// What the server console reads from and writes to (a terminal window, the process console or a
// remote console), and how a command is given them.
using System;

namespace JaldeMex.ProcessExpert.FoundationEssentials.KernelCommands
{
    public interface IWriter
    {
        void Write(string format, params object[] arguments);

        void WriteLine(string format, params object[] arguments);

        void WriteColor(string color, string format, params object[] arguments);

        void WriteColorLine(string color, string format, params object[] arguments);
    }

    public interface IReader
    {
        string ReadLine();

        string ReadPassword();

        /// <summary>The words of the next line.</summary>
        string[] ReadStrings();
    }

    public abstract partial class Command
    {
        /// <summary>What the user types to run it: the group's name, then the command's.</summary>
        public string FullName
        {
            get { return string.IsNullOrEmpty(this.GroupName) ? this.Name : this.GroupName + " " + this.Name; }
        }

        public void SetReaderWriter(IReader reader, IWriter writer)
        {
            this.Reader = reader;
            this.Writer = writer;
        }

        protected void WriteColorLine(string color, string format, params object[] arguments)
        {
            this.Writer.WriteColorLine(color, format, arguments);
        }
    }

    public partial class ConsoleWriter
    {
        public void WriteColor(string color, string format, params object[] arguments)
        {
            this.Write(format, arguments);
        }
    }

    public partial class ConsoleReader
    {
        public string[] ReadStrings()
        {
            var line = this.ReadLine();
            return line == null ? null : line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
