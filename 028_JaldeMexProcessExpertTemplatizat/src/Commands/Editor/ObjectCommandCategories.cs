/*
 * Object command category keys that rise from Essential at 40 to Delete at 90, bounded below and
 * above by int.MinValue and int.MaxValue.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class ObjectCommandCategories
    {
        /// <summary>
        /// Default holds int.MinValue, which is smaller than any other int key.
        /// </summary>
        public const int Default = int.MinValue;

        public const int Essential = 40;
        public const int New = 50;

        public const int Edit = 60;

        public const int View = 70;

        public const int Navigation = 75;

        public const int Interaction = 80;

        public const int CopyPaste = 83;

        public const int ImportExport = 85;

        public const int Analyze = 88;

        public const int Delete = 90;

        /// <summary>
        /// Properties holds int.MaxValue, which is larger than every other key here.
        /// </summary>
        public const int Properties = int.MaxValue;
    }
}
