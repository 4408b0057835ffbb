/*
 * Holds one replacement conflict as three strings: origin, destination and type. They are set once
 * in the constructor and only this class can change them. ConflictReplaceViewModel creates these
 * items and groups them by Type when copying.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph.Service.ConflictView
{
    public class ConflictReplaceItemViewModel
    {
        #region [Properties]

        public string Origin { get; private set; }
        public string Destination { get; private set; }
        public string Type { get; private set; }
        #endregion

        #region [Constructors]

        public ConflictReplaceItemViewModel(string origin, string destination, string type)
        {
            this.Origin = origin;
            this.Destination = destination;
            this.Type = type;
        }
        #endregion
    }
}
