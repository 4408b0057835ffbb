/*
 * Order keys for explorer object commands, declared as one flat list with no regions, so equal
 * values appear throughout. For example, 0 is held by Default, NewFolder, Find, State and Export,
 * and 20 is held by NavigateTo, Purge, PasteCommand, DuplicateCommand and Update.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    public static class ExplorerObjectCommandOrder
    {
        public const int Default = 0;

        public const int NewFolder = 0;
        public const int NewTemplate = 10;

        public const int Find = 0;
        public const int State = 0;
        public const int LocationsCommand = 30;
        public const int UsagesCommand = 40;
        public const int OpenViewOnlyModeCommand = 50;
        public const int OpenEditModeCommand = 51;
        public const int OpenLogCommand = 19;
        public const int NavigateTo = 20;
        public const int Locations = 25;
        public const int Import = 10;
        public const int Export = 0;
        public const int Purge = 20;
        public const int CopyCommand = 10;
        public const int PasteCommand = 20;
        public const int DuplicateCommand = 20;
        public const int Update = 20;
        /// <summary>
        /// DeleteCommand at 2 is the smallest nonzero key in the class.
        /// </summary>
        public const int DeleteCommand = 2;
        public const int RenameCommand = 70;
        public const int ShowPropertiesCommand = 50;
        public const int ShowSettingsCommand = 50;
        public const int FacetSetting = 60;

    }
}
