/*
 * Canvas port that adds an AllowEdgeCreation flag to DefaultPort and raises a property change only
 * when that flag's value actually changes.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;

    public class LinkEditorPort : DefaultPort
    {
        #region Private Variables

        private bool allowEdgeCreation;

        #endregion Private Variables

        #region Public Properties

        public bool AllowEdgeCreation
        {
            get
            {
                return allowEdgeCreation;
            }

            set
            {
                // The equality check keeps repeated assignments from notifying bindings; for
                // example, setting true twice raises PropertyChanged once.
                if (allowEdgeCreation != value)
                {
                    allowEdgeCreation = value;
                    OnPropertyChanged("AllowEdgeCreation");
                }
            }
        }

        #endregion Public Properties
    }
}
