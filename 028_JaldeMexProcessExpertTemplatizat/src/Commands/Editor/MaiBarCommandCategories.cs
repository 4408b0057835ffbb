/*
 * Main-bar category keys that rise from Mandatory at 10 to Extensions at 100.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class MaiBarCommandCategories
    {
        public const int Mandatory = 10;
        public const int Save = 30;
        public const int UndoRedo = 36;
        public const int View = 40;
        
        public const int Extensions = 100;

        /// <summary>
        /// Menu holds int.MaxValue, so no other int key can be larger.
        /// </summary>
        public const int Menu = int.MaxValue;
    }
}
