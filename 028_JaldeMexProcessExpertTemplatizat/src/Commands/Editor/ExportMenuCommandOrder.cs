/*
 * Export-menu order keys where ExportToSbk and ExportToPng both hold 50, with Jpeg and Gif
 * following at 51 and 52.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    public static class ExportMenuCommandOrder
    {
        public const int ExportToSbk = 50;

        public const int ExportToPng = 50;
        public const int ExportToJpeg = 51;
        public const int ExportToGif = 52;
    }
}
