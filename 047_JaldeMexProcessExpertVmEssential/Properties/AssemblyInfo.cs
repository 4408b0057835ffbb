// The tool slot manager (part 029) drives the commands' internal steps.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("JaldeMex.ProcessExpert.ToolSlotManager")]
