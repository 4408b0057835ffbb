using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    ///     Class containing a list of available keyboard shortcuts.
    /// </summary>
    public static class  KeyboardShortcuts
    {
        #region Contract commands
        /// <summary>
        /// Single keys for the contract graph tools. Modifiers are combined elsewhere, so the same
        /// key may appear in several sections.
        /// </summary>
        public const KeyData NewAutoBoundedParameter = KeyData.P;
        public const KeyData NewExtension = KeyData.E;
        public const KeyData NewAutoBoundedInputValue = KeyData.I;
        public const KeyData NewDeferred = KeyData.D;
        /// <summary>
        /// The H key switches to panning and the V key back to selection.
        /// </summary>
        public const KeyData Panning = KeyData.H;
        public const KeyData Selection = KeyData.V;
        /// <summary>
        /// Binding creation is a two-step action: G picks the origin and B sets the destination.
        /// </summary>
        public const KeyData BindingGetOrigin = KeyData.G;
        public const KeyData BindingSetDestination = KeyData.B;
        public const KeyData OptimizeBinding = KeyData.O;
        #endregion Contract commands

        #region Editors' commands
        /// <summary>
        /// Zoom uses the numeric keypad plus and minus keys, and not the main keyboard row.
        /// </summary>
        public const KeyData ZoomIn = KeyData.Add;
        public const KeyData ZoomOut = KeyData.Subtract;
        /// <summary>
        /// D0 and D1 are the top-row digit keys 0 and 1.
        /// </summary>
        public const KeyData FitToContent = KeyData.D0;
        public const KeyData RestoreZoom = KeyData.D1;
        #endregion Editors' commands

        #region Elements' commands
        /// <summary>
        /// These keys apply to the selected graph element. E and D repeat contract keys, so they
        /// rely on a different modifier or focus.
        /// </summary>
        public const KeyData ExtendOperation = KeyData.E;
        public const KeyData StateOperation = KeyData.R;
        public const KeyData SwitchDirection = KeyData.D;
        public const KeyData SwitchMode = KeyData.M;
        /// <summary>
        /// View-only and edit opening share F12. The element's state decides which one runs.
        /// </summary>
        public const KeyData OpenView = KeyData.F12;
        public const KeyData OpenEdit = KeyData.F12;
        #endregion Elements' commands


        //WARNING DO NOT MOVE KEYS

        // Ctrl + X: Cut the selected text from the current text view and paste it into the Clipboard.
        public const KeyData Cut = KeyData.X;

        // Ctrl + c: Copy the selected entities to the clipboard.
        public const KeyData Copy = KeyData.C;

        // Ctrl + v: Paste the clipboard content into the selected frame content.
        public const KeyData Paste = KeyData.V;

        // DEL: Delete the selected entities.
        public const KeyData Delete = KeyData.Delete;

        // F2: rename an element.
        public const KeyData Rename = KeyData.F2;

        // Properties view
        public const KeyData Properties = KeyData.F4;

        // Explorer: New operation
        public const KeyData New = KeyData.N;

        /// <summary>
        /// Switches an open template into edit mode.
        /// </summary>
        public const KeyData ChangeToEdit = KeyData.E;        

        // Warning: overloaded with Unselect all
        public const KeyData SelectNone = KeyData.D;

        // Warning: overloaded with general Select all
        public const KeyData SelectAll = KeyData.A;

        /// <summary>
        /// Save and Close are the usual document keys, S and W.
        /// </summary>
        public const KeyData Save = KeyData.S;

        public const KeyData Close = KeyData.W;

        //Find Usages
        public const KeyData FindUsages = KeyData.U;


        // Find in Taxonomy
        public const KeyData Taxonomy = KeyData.D;

        // Open Toolbox
        public const KeyData Toolbox = KeyData.X;

        // Open Browser
        public const KeyData Browser = KeyData.B;

        // Open Parameters
        public const KeyData Parameters = KeyData.P;

        // Search commands
        public const KeyData Search = KeyData.F;
        //Ctrl + F
    }
}
