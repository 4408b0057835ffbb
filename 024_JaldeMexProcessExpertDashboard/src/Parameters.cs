/*
 * Reads command-line arguments as flag and value pairs, matching -script and -config in any letter
 * case to set Script and Configuration. Any other flag is skipped along with its value, a final
 * unpaired argument is ignored, and a flag given twice keeps its last value.
 */
namespace JaldeMex.ProcessExpert.Dashboard
{
    using System;
    using System.Collections.Generic;

    internal class Parameters
    {
        public Parameters(IList<string> args)
        {
            for (int i = 0; i + 1 < args.Count; i += 2)
            {
                if (args[i].Equals("-script", StringComparison.OrdinalIgnoreCase))
                {
                    this.Script = args[i + 1];
                }
                else if (args[i].Equals("-config", StringComparison.OrdinalIgnoreCase))
                {
                    this.Configuration = args[i + 1];
                }
            }
        }

        public string Script
        {
            get;
            private set;
        }

        public string Configuration
        {
            get;
            private set;
        }

        public static string PrintUsage()
        {
            return "-script <script filepath>" + Environment.NewLine + "-config <configuration filepath>";
        }

    }
}
