// Stand-in for Word's interop enumerations: only the values the report builders name.
namespace Microsoft.Office.Interop.Word
{
    public enum WdBorderType { wdBorderTop, wdBorderLeft, wdBorderBottom, wdBorderRight }

    public enum WdBreakType { wdPageBreak }

    public enum WdCellVerticalAlignment { wdCellAlignVerticalTop, wdCellAlignVerticalCenter, wdCellAlignVerticalBottom }

    public enum WdCollapseDirection { wdCollapseStart, wdCollapseEnd }

    public enum WdColor { wdColorBlack }

    public enum WdColorIndex { wdBlack }

    public enum WdFieldType { wdFieldPage, wdFieldNumPages }

    public enum WdHeaderFooterIndex { wdHeaderFooterPrimary }

    public enum WdOrientation { wdOrientPortrait, wdOrientLandscape }

    public enum WdPaperSize { wdPaperA3, wdPaperA4 }

    public enum WdParagraphAlignment { wdAlignParagraphLeft, wdAlignParagraphCenter, wdAlignParagraphRight }

    public enum WdSaveOptions { wdDoNotSaveChanges }

    public enum WdUnits { wdCharacter }
}

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Stand-in for the Office core library's namespace, which the report builders name in a using
    /// directive without calling any of its members.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
