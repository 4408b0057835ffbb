namespace JaldeMex.ProcessExpert.Dashboard.Commands
{
    using System.Text;
    using FoundationEssentials.KernelCommands;

    /// <summary>
    /// Execute Code command: reads C# lines up to an empty line, compiles them and runs their
    /// static Main through the terminal's code delegates.
    /// </summary>
    public class Code : Command
    {
        public override string GroupName => string.Empty;

        public override Prerequisite Condition => Prerequisite.Kernel;

        public override bool Execute(string[] args)
        {
            var terminal = (Terminal)Writer;
            WriteLine("Type the code, then an empty line");
            var code = new StringBuilder();
            string line;
            while (!string.IsNullOrEmpty(line = Reader.ReadLine()))
            {
                code.AppendLine(line);
            }

            var compiled = terminal.DelegateCompileCode(code.ToString());
            foreach (System.CodeDom.Compiler.CompilerError error in compiled.Errors)
            {
                terminal.WriteColorLine("OrangeRed", "{0}", error);
            }

            return !compiled.Errors.HasErrors && terminal.DelegateExecuteCode(compiled);
        }

        public override HelpInfo Help()
        {
            return new HelpInfo("Compile and run C# code");
        }
    }
}
