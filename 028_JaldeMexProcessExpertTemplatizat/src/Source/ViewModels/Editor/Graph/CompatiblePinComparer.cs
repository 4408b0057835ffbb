/*
 * Sorts pins by Identifier using culture-aware string comparison. A null Identifier on x throws,
 * while a null Identifier on y sorts before x.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph
{
    public class CompatiblePinComparer : IComparer<CompatiblePin>
    {
        public int Compare(CompatiblePin x, CompatiblePin y)
        {
            return x.Identifier.CompareTo(y.Identifier);
        }
    }
}
