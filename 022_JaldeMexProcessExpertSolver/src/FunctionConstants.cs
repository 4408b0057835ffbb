using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// The constants used by function
    /// </summary>
    public static class FunctionConstants
    {
        /// <summary>
        /// The topology address symbol.
        /// </summary>
        public const string TopologyAddressPrefix = "%";

        /// <summary>
        /// The status word address symbol.
        /// </summary>
        public const string StatusWordAddressPrefix = "%SW";

        /// <summary>
        /// The input address symbol.
        /// </summary>
        public const string InputWordAddressPrefix = "%IW";

        /// <summary>
        /// The input bit address symbol
        /// </summary>
        public const string InputBitAddressPrefix = "%I";

        /// <summary>
        /// The output word address symbol.
        /// </summary>
        public const string OutputWordAddressPrefix = "%QW";

        /// <summary>
        /// The output bit address symbol.
        /// </summary>
        public const string OutputBitAddressPrefix = "%Q";

        /// <summary>
        /// The memory address symbol.
        /// </summary>
        public const string MemoryWordAddressPrefix = "%MW";

        /// <summary>
        /// The memory address symbol.
        /// </summary>
        public const string MemoryBitAddressPrefix = "%M";

        /// <summary>
        /// The error address symbol.
        /// </summary>
        public const string ErrorAddressSuffix = ".Err";

        /// <summary>
        /// The module error address symbol.
        /// </summary>
        public const string ModuleErrorAddressSuffix = ".Mod.Err";
    }
}
