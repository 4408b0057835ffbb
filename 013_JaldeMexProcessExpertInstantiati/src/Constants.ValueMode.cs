namespace JaldeMex.ProcessExpert.Instantiation
{
    public static partial class Constants
    {
        /// <summary>
        /// How the import/export records write and read their values.
        /// </summary>
        public static class ValueMode
        {
            /// <summary>A mandatory value: reading fails when it is missing.</summary>
            public const Data.Externalization.ValueMode M = Data.Externalization.ValueMode.M;
        }
    }
}
