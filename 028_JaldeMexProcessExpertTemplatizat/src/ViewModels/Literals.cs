namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Contains literals information.
    /// </summary>
    public class Literals
    {
        /// <summary>
        /// Always Literal
        /// </summary>
        public const string Always = "Always";

        /// <summary>
        /// Default Literal - Used for Image key in Location explorer
        /// </summary>
        public const string Default = "Default";

        /// <summary>
        /// LeftRight Literal
        /// </summary>
        public const string LeftRight = "LeftRight";

        /// <summary>
        /// N Literal
        /// </summary>
        public const string N = "N";

        /// <summary>
        /// IsConnected Literal
        /// </summary>
        public const string IsConnected = "$IsConnected";

        /// <summary>
        /// Category Literal
        /// </summary>
        public const string Category = "Category";

        /// <summary>
        /// CategoryOrder Literal
        /// </summary>
        public const string CategoryOrder = "CategoryOrder";

        /// <summary>
        /// CategoryResourceKey Literal
        /// </summary>
        public const string CategoryResourceKey = "CategoryResourceKey";

        /// <summary>
        /// Extension Literal
        /// </summary>
        public const string Extension = "Extension";

        /// <summary>
        /// Participant Literal
        /// </summary>
        public const string Participant = "Participant";

        /// <summary>
        /// Identifier Literal
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// Alias Literal
        /// </summary>
        public const string Alias = "Alias";

        /// <summary>
        /// System Literal
        /// </summary>
        public const string System = "$System";

        /// <summary>
        /// Path splitter Literal
        /// </summary>
        public const string PathSplitter = ";";

        /// <summary>
        /// Cardinality Literal
        /// </summary>
        public const string Cardinality = "Cardinality";

        /// <summary>
        /// Direction Literal
        /// </summary>
        public const string Direction = "Direction";

        /// <summary>
        /// Attribute splitter Literal
        /// </summary>
        public const string AttributeSplitter = ";";

        /// <summary>
        /// Hardware Family Literal
        /// </summary>
        public const string HardwareFamily = "Hardware Family";

        /// <summary>
        /// Hardware Reference Literal
        /// </summary>
        public const string HardwareReference = "Hardware Reference";

        /// <summary>
        /// Network Type Literal
        /// </summary>
        public const string NetworkType = "Network Type";
    }
}
