/*
 * Main-menu category keys that rise from New at 0 to Setting at 30, with gaps between most
 * neighbours.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class MainMenuCommandCategories
    {
        public const int New = 0;

        public const int Add = 1;

        public const int Edit = 5;

        public const int View = 10;

        public const int Save = 15;

        public const int Analyze = 16;

        public const int Navigation = 17;

        public const int Tools = 20;

        public const int Participants = 23;

        public const int Print = 25;

        public const int Setting = 30;

        /// <summary>
        /// Close holds int.MaxValue, so it is greater than every other key here.
        /// </summary>
        public const int Close = int.MaxValue;
    }
}
